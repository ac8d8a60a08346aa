using System.Drawing;
using System.Windows.Forms;
using CymeTro.ControlCentre;

namespace CymeTro.RenvaLin
{
    /// <summary>
    /// Shows the licence text that Program builds (CymeTroApp.BBAboutBoxDescription).
    /// </summary>
    public class AboutBox : Form
    {
        internal TextBox txtDescription = new TextBox();

        public AboutBox()
        {
            this.Text = "About " + CymeTroApp.BBApplicationName;
            this.ClientSize = new Size(440, 320);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            // CenterParent applies when the box is shown with an owner, as MDIMain does with
            // ShowDialog(this).
            this.StartPosition = FormStartPosition.CenterParent;

            Label lblProduct = new Label();
            lblProduct.Text = CymeTroApp.BBApplicationName + "\r\n" + CymeTroApp.BBCopyRightName;
            lblProduct.SetBounds(12, 12, 416, 36);

            txtDescription.Multiline = true;
            txtDescription.ReadOnly = true;
            txtDescription.ScrollBars = ScrollBars.Vertical;
            txtDescription.Text = CymeTroApp.BBAboutBoxDescription;
            txtDescription.SetBounds(12, 52, 416, 220);

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(338, 282, 90, 28);

            this.Controls.AddRange(new Control[] { lblProduct, txtDescription, btnOK });
            this.AcceptButton = btnOK;
            this.CancelButton = btnOK;
        }
    }
}
