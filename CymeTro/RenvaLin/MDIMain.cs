/*
 * Builds the MDI parent window with a File and a Help menu and opens the merge window as its child
 * once it loads. OpenMergeWindow keeps at most one MergeForm open: if one is already a child, it
 * is brought to the front; otherwise a new one is created, parented and shown. The Help items pass
 * the online help and support addresses to CymeTroApp.BBOpenLink and show the About box modally
 * over this window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CymeTro.ControlCentre;

namespace CymeTro.RenvaLin
{
    /// <summary>
    /// Main window: an MDI parent that opens the merge module when it starts.
    /// </summary>
    public class MDIMain : Form
    {
        public MDIMain()
        {
            this.Text = CymeTroApp.BBApplicationName;
            this.IsMdiContainer = true;
            this.ClientSize = new Size(800, 560);

            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.Add(DTInfo.APP_MODULE_MERGE, null, delegate { OpenMergeWindow(); });
            fileMenu.DropDownItems.Add("E&xit", null, delegate { Close(); });

            ToolStripMenuItem helpMenu = new ToolStripMenuItem("&Help");
            helpMenu.DropDownItems.Add("&Online Help", null, delegate { CymeTroApp.BBOpenLink(CymeTroApp.BBOnLineHelpURL); });
            helpMenu.DropDownItems.Add("&Support", null, delegate { CymeTroApp.BBOpenLink(CymeTroApp.BBSupportEmail); });
            helpMenu.DropDownItems.Add("&About", null, delegate { new AboutBox().ShowDialog(this); });

            MenuStrip menu = new MenuStrip();
            menu.Items.AddRange(new ToolStripItem[] { fileMenu, helpMenu });
            // MainMenuStrip marks this strip as the form's menu, the one that MDI children's menus
            // merge into.
            this.MainMenuStrip = menu;
            this.Controls.Add(menu);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Opening here rather than in the constructor means the merge child exists as soon as
            // the main window has been shown.
            OpenMergeWindow();
        }

        private void OpenMergeWindow()
        {
            // Scanning the children first stops the File menu item from opening a second merge
            // window.
            foreach (Form child in this.MdiChildren)
            {
                if (child is MergeForm)
                {
                    child.Activate();
                    return;
                }
            }

            MergeForm mergeForm = new MergeForm();
            mergeForm.MdiParent = this;
            mergeForm.Show();
        }
    }
}
