/*
 * Concatenates files byte for byte into one output file, in the order given. BineryMerge opens the
 * output and hands the same stream to WriteToFile once per source. WriteToFile copies that source
 * in buffered chunks and flushes after each chunk. The output is closed only after every source
 * has been appended.
 */
using System;
using System.IO;

namespace CymeTro.RenvaLin
{
    class CMPEG
    {
        public static void BineryMerge(string[] filesToMerge, string outputFilePath)
        {
            FileStream ft;
            // FileMode.Create truncates an existing output file, so the result holds only the
            // merged sources.
            ft = new FileStream(outputFilePath, FileMode.Create, FileAccess.ReadWrite);

            try
            {
                //------------------
                long nFileCount = filesToMerge.Length;
                foreach (string sSourceFilePath in filesToMerge)
                {
                    WriteToFile(sSourceFilePath, ft, nFileCount);
                }

                ft.Flush();
                ft.Close();
                //------------------
            }
            catch (Exception ex)
            {
                // Closes the output on any failure before rethrowing, leaving whatever bytes were
                // already written.
                ft.Close();
                throw ex;
            }
        } //end of BineryMerge

        private static void WriteToFile(string sSourceFilePath, FileStream ft, long nFileCount)
        {
            // Chunk size starts at 2^20 = 1,048,576 bytes and shrinks to the source length for
            // smaller files.
            int iBufferSize = (int)Math.Pow(2.0, 20.0);
            byte[] bufferBytes;
            long iSplitableChunk = 0;
            long iChunkNumber = 1;

            //uses string sSourceFilePath and FileStream ft
            FileStream fs_input_read = new FileStream(sSourceFilePath, FileMode.Open, FileAccess.Read);
            long src_length = fs_input_read.Length;

            if (iBufferSize > src_length) iBufferSize = (int)src_length;
            try
            {
                //------------------
                iSplitableChunk = (long)Math.Ceiling((double)src_length / iBufferSize);
                fs_input_read.Seek(0, SeekOrigin.Begin);
                while (iChunkNumber <= iSplitableChunk)
                {
                    int bytesRead = 0;
                    int iRealBufferSize = 0;

                    if (iChunkNumber < iSplitableChunk)
                    {//not last chunk...
                        iRealBufferSize = iBufferSize;
                    }
                    else
                    {
                        // The last chunk takes the remainder: a 2,500,000-byte source has
                        // ceil(2,500,000 / 1,048,576) = 3 chunks, and this one is 2,500,000 - 2 ×
                        // 1,048,576 = 402,848 bytes.
                        iRealBufferSize = (int)(src_length - (iSplitableChunk - 1) * iBufferSize);
                    }
                    bufferBytes = new byte[iRealBufferSize];
                    int iTotalBytesRead = 0;
                    int offset = 0;

                    bytesRead = fs_input_read.Read(bufferBytes, offset, iRealBufferSize - offset);
                    iTotalBytesRead = iTotalBytesRead + bytesRead;
                    offset = iTotalBytesRead;
                    // Read may return fewer bytes than requested, so reading repeats into the rest
                    // of the buffer; once the buffer is full the requested count is zero, Read
                    // returns 0 and the loop ends.
                    while (bytesRead > 0 && iTotalBytesRead < src_length)
                    {
                        bytesRead = fs_input_read.Read(bufferBytes, offset, iRealBufferSize - offset);
                        iTotalBytesRead = iTotalBytesRead + bytesRead;
                        offset = iTotalBytesRead;
                    }

                    // Writes only the bytes actually read, which can be fewer than the buffer if
                    // the source ended early.
                    ft.Write(bufferBytes, 0, iTotalBytesRead);
                    ft.Flush();
                    iChunkNumber = iChunkNumber + 1;
                }
                //------------------
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                fs_input_read.Close();
            }
        }//end of WriteToFile

    }
}
