/*
 * xUnit tests that drive the merge window as MDIMain opens it and check what MergeFiles writes.
 * Each test gets a new temporary folder, a product setup, a shown main window and the single MDI
 * child that window opened. Dispose closes the window and deletes the folder with everything the
 * test wrote. AddFiles writes numbered input files into that folder and appends them to the list,
 * so the list order is the order of the arguments.
 */
using System;
using System.IO;
using System.Linq;
using CymeTro.ControlCentre;
using CymeTro.RenvaLin;
using Microsoft.Win32;
using Xunit;

namespace CymeTro.Tests
{
    /// <summary>
    /// The merge window as MDIMain opens it, with files put in its list.
    /// </summary>
    public class MergeTests : IDisposable
    {
        private readonly string folder = TestRegistry.NewFolder();
        private readonly MDIMain main;
        private readonly MergeForm merge;

        public MergeTests()
        {
            TestRegistry.NewProduct();
            // Set before MDIMain or AboutBox is built, since AboutBox reads the description in its
            // constructor.
            CymeTroApp.BBAboutBoxDescription = "LICENSE INFO";
            main = new MDIMain();
            main.Show();
            // Single fails the test unless exactly one MDI child exists after Show, which shows
            // that loading the main window opened the merge window.
            merge = (MergeForm)main.MdiChildren.Single();
        }

        public void Dispose()
        {
            main.Close();
            Directory.Delete(folder, true);
        }

        private string[] AddFiles(string extension, params byte[][] contents)
        {
            // Names run file0, file1 and so on with the given extension, in argument order.
            string[] files = contents.Select((bytes, i) => Path.Combine(folder, "file" + i + extension)).ToArray();
            for (int i = 0; i < files.Length; i++)
                File.WriteAllBytes(files[i], contents[i]);
            merge.lstFiles.Items.AddRange(files);
            return files;
        }

        private static byte[] Text(string text)
        {
            return System.Text.Encoding.ASCII.GetBytes(text);
        }

        [Fact]
        public void MainWindowOpensTheMergeWindowAndShowsTheLicenceText()
        {
            Assert.Equal(CymeTroApp.BBApplicationName, main.Text);
            Assert.Equal(DTInfo.APP_MODULE_MERGE, merge.Text);
            Assert.Equal("LICENSE INFO", new AboutBox().txtDescription.Text);
        }

        [Fact]
        public void TextMergeWritesTheFilesInListOrderAndCountsTheLines()
        {
            merge.cmbMergeType.SelectedIndex = (int)MergeType.TextFiles;
            AddFiles(".txt", Text("one\ntwo\n"), Text("three"));
            string output = Path.Combine(folder, "merged.txt");
            // An existing, longer output file checks that the merge replaces its contents rather
            // than leaving old bytes after the new ones.
            File.WriteAllText(output, "an older and longer output file");

            merge.MergeFiles(output);

            // The inputs join with no separator, so "one\ntwo\n" followed by "three" gives three
            // lines.
            Assert.Equal("one\ntwo\nthree", File.ReadAllText(output));
            Assert.EndsWith("(3 lines)", merge.lblStatus.Text);
            // A file that does not exist counts as zero lines.
            Assert.Equal(0, CBBMerge.getNumberOfLinesInTextFile(Path.Combine(folder, "missing.txt")));
        }

        [Fact]
        public void MoveUpMoveDownAndRemoveChangeTheMergeOrder()
        {
            merge.cmbMergeType.SelectedIndex = (int)MergeType.TextFiles;
            AddFiles(".txt", Text("a"), Text("b"), Text("c"));

            // Starting from a, b, c: c moves up twice to the top and the third click is ignored,
            // then a moves down to the end and b is removed, leaving c and then a.
            merge.lstFiles.SelectedIndex = 2;
            merge.btnMoveUp.PerformClick();
            merge.btnMoveUp.PerformClick();
            merge.btnMoveUp.PerformClick();
            merge.lstFiles.SelectedIndex = 1;
            merge.btnMoveDown.PerformClick();
            merge.lstFiles.SelectedIndex = 1;
            merge.btnRemove.PerformClick();
            string output = Path.Combine(folder, "merged.txt");
            merge.MergeFiles(output);

            Assert.Equal("ca", File.ReadAllText(output));
        }

        [Fact]
        public void Mp3MergeAppendsTheFilesByteForByte()
        {
            merge.cmbMergeType.SelectedIndex = (int)MergeType.MP3;
            // Input larger than one mebibyte, filled from a fixed seed so that every run uses the
            // same bytes.
            byte[] large = new byte[(1 << 20) + 1000];
            new Random(1).NextBytes(large);
            AddFiles(".mp3", large, new byte[] { 0, 255, 7 });
            string output = Path.Combine(folder, "merged.mp3");

            merge.MergeFiles(output);

            Assert.Equal(large.Concat(new byte[] { 0, 255, 7 }), File.ReadAllBytes(output));
        }

        [Fact]
        public void WordMergeInsertsTheFilesInOrderWithAPageBreakAfterEach()
        {
            Registry.ClassesRoot.CreateSubKey("Word.Application");
            merge.cmbMergeType.SelectedIndex = (int)MergeType.Word;
            // Choosing Word fills the status line through the combo box's index change handler.
            Assert.StartsWith("MS Word version: 1.0", merge.lblStatus.Text);
            AddFiles(".doc", Text("first"), Text("second"));
            merge.chkPageBreaks.Checked = true;
            string output = Path.Combine(folder, "merged.doc");

            merge.MergeFiles(output);

            // With page breaks on, a form feed, the stub's page break, follows each inserted file,
            // the last one included.
            Assert.Equal("first\fsecond\f", File.ReadAllText(output));
        }
    }
}
