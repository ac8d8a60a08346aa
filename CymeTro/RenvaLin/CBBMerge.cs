using System;

namespace CymeTro.RenvaLin
{
    public class CBBMerge
    {
        public CBBMerge()
        {
        }


        /// <summary>
        /// Gets number of lines in a given text file
        /// </summary>
        /// <param name="filePath">Path of a text file</param>
        /// <returns>Number of lines in a given text file</returns>
        public static decimal getNumberOfLinesInTextFile(string filePath)
        {
            decimal lineCount = 0;

            try
            {
                //get number of lines in test file
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.StreamReader file = System.IO.File.OpenText(filePath);
                    try
                    {
                        while (!file.EndOfStream)
                        {
                            // Each ReadLine call counts as one line; a final line without a
                            // newline is still counted.
                            file.ReadLine();
                            lineCount++;
                        }
                        file.Close();
                    }
                    catch (Exception)
                    {
                        //close reader
                        file.Close();
                    }
                }

            }
            catch (Exception)
            {
                //DO NOTHING AND WORK WITH THE COUNT VALUE AS IS....
            }

            return lineCount;
        }
    }
}
