// Stand-in for Microsoft Word (Microsoft.Office.Interop.Word). Word is a host program and Mono
// has no COM, so this library holds only what CWordMerge calls and works on plain text: a
// document is the text of the files inserted into it, a page break is a form feed.
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public enum WdBreakType
    {
        wdPageBreak = 7
    }

    public interface _Application
    {
        Documents Documents { get; }
        Selection Selection { get; }
        string Version { get; }
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class ApplicationClass : _Application
    {
        private readonly Documents documents = new Documents();

        public Documents Documents
        {
            get { return documents; }
        }

        public Selection Selection
        {
            get { return new Selection(documents.ActiveDocument); }
        }

        public string Version
        {
            get { return typeof(ApplicationClass).Assembly.GetName().Version.ToString(2); }
        }

        /// <summary>
        /// Quit does nothing in this stub, whereas Word's Quit closes the application.
        /// </summary>
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }

    public class Documents
    {
        internal _Document ActiveDocument;

        public _Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            ActiveDocument = new _Document();
            return ActiveDocument;
        }
    }

    public class _Document
    {
        internal readonly StringBuilder Text = new StringBuilder();

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            // Only FileName is used, and the gathered text is written as plain text, unlike Word,
            // which saves a document in the requested FileFormat.
            File.WriteAllText((string)FileName, Text.ToString());
        }
    }

    public class Selection
    {
        private readonly _Document document;

        internal Selection(_Document document)
        {
            this.document = document;
        }

        public void InsertFile(string FileName, ref object Range, ref object ConfirmConversions, ref object Link, ref object Attachment)
        {
            document.Text.Append(File.ReadAllText(FileName));
        }

        public void InsertBreak(ref object Type)
        {
            if ((WdBreakType)Type == WdBreakType.wdPageBreak)
            {
                document.Text.Append('\f');
            }
        }
    }
}
