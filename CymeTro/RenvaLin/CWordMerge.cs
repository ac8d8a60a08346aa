/*
 * Merges documents through Word automation and probes for Word. Merge starts a Word instance and
 * builds a new document from a template. It inserts each file at the selection in order,
 * optionally adding a page break after each, saves to the output path and quits Word in all cases.
 * The other two methods report Word's version and whether its COM class is registered.
 */
using System;
using Microsoft.Office.Interop.Word;

namespace CymeTro.RenvaLin
{
    class CWordMerge
    {
        /// <summary>
        /// Template used when the caller supplies none.
        /// </summary>
        const string wordTemplate = "Normal.dot";

        public static void Merge(string[] filesToMerge, string outputFilename, bool insertPageBreaks)
        {
            try
            {
                Merge(filesToMerge, outputFilename, insertPageBreaks, wordTemplate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

				// This Method is to Merge MS Doc
        public static void Merge(string[] filesToMerge, string outputFilename, bool insertPageBreaks, string documentTemplate)
        {
            // COM parameters passed by ref need object variables, so each argument is boxed here;
            // Type.Missing leaves an optional parameter at Word's default.
            object missing = System.Type.Missing;
            object pageBreak = Microsoft.Office.Interop.Word.WdBreakType.wdPageBreak;
            object outFile = outputFilename;
            object template = documentTemplate;

            // Start Word and create a new document.
            _Application word = new ApplicationClass();


            try
            {
                _Document resultingDoc = word.Documents.Add(ref template, ref missing, ref missing, ref missing);
                Microsoft.Office.Interop.Word.Selection selection = word.Selection;
                foreach (string file in filesToMerge)
                {
                    selection.InsertFile(file, ref missing, ref missing, ref missing, ref missing);
                    if (insertPageBreaks)
                    {
                        // The break follows every inserted file, the last one included.
                        selection.InsertBreak(ref pageBreak);
                    }
                }

                resultingDoc.SaveAs(ref outFile, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);

                resultingDoc = null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //we do not need to save changes to this doc we have done it already
                word.Quit(ref missing, ref missing, ref missing);
            }
        }

        public static string getWordVersion()
        {
            string version = "";

            try
            {
                // Starts a separate Word instance just to read its Version and then quits it; any
                // failure, such as Word being absent, yields an empty string.
                _Application word = new ApplicationClass();
                Object missing = System.Type.Missing;
                version = word.Version;

                word.Quit(ref missing, ref missing, ref missing);
            }
            catch (Exception)
            {
                version = "";
            }

            return version;
        }

        public static bool isWordInstalled()
        {
            bool installed = false;

            try
            {
                Microsoft.Win32.RegistryKey myRegKey = Microsoft.Win32.Registry.ClassesRoot;
                // Presence of the Word.Application key under HKEY_CLASSES_ROOT is taken as Word
                // being installed; an exception also gives false.
                Microsoft.Win32.RegistryKey mySubKey = myRegKey.OpenSubKey("Word.Application");

                if (mySubKey != null)
                    installed = true;
            }
            catch (Exception)
            {
                installed = false;
            }

            return installed;
        }
    }
}
