/*
 * Lets the user choose a kind of merge, build an ordered list of input files and write them into
 * one output file. The combo box index, DTInfo.CurrentMergeType and the two static arrays all
 * follow MergeType's numbering. The chosen index therefore picks both the display name and the
 * file dialog filter, and the current type lives in DTInfo rather than on the form. MergeFiles
 * copies the list in its shown order and hands it to CWordMerge for Word or to CMPEG.BineryMerge
 * for the other kinds. It then reports the file count in lblStatus, adding a line count for text
 * files.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CymeTro.RenvaLin
{
    /// <summary>
    /// The file merge module (DTInfo.APP_MODULE_MERGE): the files are merged in list order.
    /// </summary>
    public class MergeForm : Form
    {
        // Indexed by MergeType
        private static readonly string[] mergeTypeNames = { DTInfo.MERGE_FILE_TEXT_FILES, DTInfo.MERGE_FILE_MP3, DTInfo.MERGE_FILE_WORD };
        /// <summary>
        /// Kept in the same order as mergeTypeNames; both file dialogs index it with the current
        /// MergeType cast to int.
        /// </summary>
        private static readonly string[] mergeTypeFilters = { DTInfo.MERGE_FILE_EXT_FILTER_TEXT_FILE, DTInfo.MERGE_FILE_EXT_FILTER_MP3_FILE, DTInfo.MERGE_FILE_EXT_FILTER_WORD_DOC };

        internal ComboBox cmbMergeType = new ComboBox();
        internal ListBox lstFiles = new ListBox();
        internal CheckBox chkPageBreaks = new CheckBox();
        internal Label lblStatus = new Label();
        internal Button btnAdd = new Button();
        internal Button btnRemove = new Button();
        internal Button btnMoveUp = new Button();
        internal Button btnMoveDown = new Button();
        internal Button btnMerge = new Button();

        public MergeForm()
        {
            this.Text = DTInfo.APP_MODULE_MERGE;
            this.ClientSize = new Size(560, 360);

            cmbMergeType.DropDownStyle = ComboBoxStyle.DropDownList;
            // Added in MergeType order, so an item's index equals its MergeType value.
            cmbMergeType.Items.AddRange(mergeTypeNames);
            cmbMergeType.SetBounds(12, 12, 200, 24);
            cmbMergeType.SelectedIndexChanged += cmbMergeType_SelectedIndexChanged;
            lstFiles.SetBounds(12, 44, 420, 240);
            chkPageBreaks.Text = "Insert page breaks (Word documents)";
            chkPageBreaks.SetBounds(12, 292, 420, 22);
            lblStatus.SetBounds(12, 320, 536, 32);
            this.Controls.AddRange(new Control[] { cmbMergeType, lstFiles, chkPageBreaks, lblStatus });

            AddButton(btnAdd, "&Add files...", 44, btnAdd_Click);
            AddButton(btnRemove, "&Remove", 80, btnRemove_Click);
            AddButton(btnMoveUp, "Move &up", 116, delegate { MoveSelectedFile(DTInfo.MOVE_UP); });
            AddButton(btnMoveDown, "Move &down", 152, delegate { MoveSelectedFile(DTInfo.MOVE_DOWN); });
            AddButton(btnMerge, "&Merge...", 254, btnMerge_Click);

            // The combo box starts with no selection, so this assignment raises
            // SelectedIndexChanged, which writes the type back and shows the Word version at once
            // when Word is the stored type.
            cmbMergeType.SelectedIndex = (int)DTInfo.CurrentMergeType;
        }

        private void AddButton(Button button, string text, int top, EventHandler handler)
        {
            button.Text = text;
            button.SetBounds(444, top, 104, 28);
            button.Click += handler;
            this.Controls.Add(button);
        }

        private void cmbMergeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stored in DTInfo rather than on the form, so a merge window built later starts with
            // the last type chosen.
            DTInfo.CurrentMergeType = (MergeType)cmbMergeType.SelectedIndex;
            // Cleared first so that a Word version line does not remain after switching to another
            // type.
            lblStatus.Text = "";
            if (DTInfo.CurrentMergeType == MergeType.Word)
            {
                lblStatus.Text = "MS Word version: " + CWordMerge.getWordVersion();
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            dialog.Filter = mergeTypeFilters[(int)DTInfo.CurrentMergeType];
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // The chosen files go to the end of the list; a file already listed is added
                // again.
                lstFiles.Items.AddRange(dialog.FileNames);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // With nothing selected the index is -1 and the list is left unchanged.
            if (lstFiles.SelectedIndex >= 0)
            {
                lstFiles.Items.RemoveAt(lstFiles.SelectedIndex);
            }
        }

        // step is DTInfo.MOVE_UP or DTInfo.MOVE_DOWN
        private void MoveSelectedFile(int step)
        {
            int index = lstFiles.SelectedIndex;
            int newIndex = index + step;
            // newIndex is the row the file lands on; with no selection, or a step past either end
            // of the list, nothing changes.
            if (index < 0 || newIndex < 0 || newIndex >= lstFiles.Items.Count)
                return;

            object file = lstFiles.Items[index];
            lstFiles.Items.RemoveAt(index);
            lstFiles.Items.Insert(newIndex, file);
            // Reselecting the moved file lets repeated clicks keep moving the same file.
            lstFiles.SelectedIndex = newIndex;
        }

        private void btnMerge_Click(object sender, EventArgs e)
        {
            if (lstFiles.Items.Count == 0)
            {
                MessageBox.Show("Add the files to merge first.", DTInfo.APP_MSG_TITLE, MessageBoxButtons.OK);
                return;
            }

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = mergeTypeFilters[(int)DTInfo.CurrentMergeType];
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                MergeFiles(dialog.FileName);
            }
        }

        internal void MergeFiles(string outputFilePath)
        {
            string[] filesToMerge = new string[lstFiles.Items.Count];
            // Copying into an array fixes the order shown in the list as the merge order.
            lstFiles.Items.CopyTo(filesToMerge, 0);

            try
            {
                if (DTInfo.CurrentMergeType == MergeType.Word)
                {
                    // Only the Word merge needs Word; text and MP3 files skip this check.
                    if (!CWordMerge.isWordInstalled())
                    {
                        MessageBox.Show("MS Word is needed to merge Word documents.", DTInfo.APP_MSG_TITLE, MessageBoxButtons.OK);
                        return;
                    }
                    CWordMerge.Merge(filesToMerge, outputFilePath, chkPageBreaks.Checked);
                }
                else
                {
                    // Text and MP3 files both go through the same byte-level merge.
                    CMPEG.BineryMerge(filesToMerge, outputFilePath);
                }

                lblStatus.Text = filesToMerge.Length + " files merged into " + outputFilePath;
                if (DTInfo.CurrentMergeType == MergeType.TextFiles)
                {
                    // The line count is read back from the output file that was just written.
                    lblStatus.Text += " (" + CBBMerge.getNumberOfLinesInTextFile(outputFilePath) + " lines)";
                }
            }
            catch (Exception ex)
            {
                // Any exception from the merge or the line count is shown in a message box instead
                // of propagating to the caller.
                MessageBox.Show(ex.Message, DTInfo.APP_MSG_TITLE, MessageBoxButtons.OK);
            }
        }
    }
}
