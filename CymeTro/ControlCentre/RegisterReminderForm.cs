/*
 * Builds a fixed-size registration reminder dialog in code and reports the user's choice through
 * BBRegistrationStatus. The caller sets the BB* properties before the form loads, because OnLoad
 * reads them to fill the caption, the product label and the days text. Evaluate closes with the
 * evaluate status only while the elapsed days lie from zero up to one less than the evaluation
 * period. Activate writes the entered names and e-mail to the product's registry key and has
 * Registration check the serial number and activation code. If both pass, it stores the serial
 * number and the derived tokens and closes as registered; any other close ends as cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CymeTro.ControlCentre
{
	/// <summary>
	/// Registration reminder (nag screen): evaluate while the trial runs, or activate the product.
	/// BBRegistrationStatus holds one of RegConst's REG_STATUS_* values once the form closes.
	/// </summary>
	public class RegisterReminderForm : Form
	{
		#region Properties set by the product
		public string BBCopyRightName { get; set; }
		public string BBApplicationName { get; set; }
		public string BBRegistryRoot { get; set; }
		public string BBFormCaption { get; set; }
		public string BBProductURL { get; set; }
		public string BBRegisterURL { get; set; }
		public string BBActivationEmail { get; set; }
		public string BBProduct { get; set; }
		public string BBProductVersion { get; set; }
		/// <summary>
		/// A negative value ends the evaluation in the same way as reaching the evaluation period
		/// (see IsEvaluationRunning).
		/// </summary>
		public int BBEvaluationPeriodElapsed { get; set; }
		public int BBProductEvaluationPeriod { get; set; }
		/// <summary>
		/// Stays null until a button sets it; OnFormClosing turns an empty value into the cancel
		/// status, so a read made after the form has closed finds a status.
		/// </summary>
		public string BBRegistrationStatus { get; set; }
		#endregion

		#region Controls
		internal Label lblApplication = new Label();
		internal Label lblDays = new Label();
		internal Label lblMessage = new Label();
		internal TextBox txtFirstName;
		internal TextBox txtLastName;
		internal TextBox txtEmail;
		internal TextBox txtSerialNumber;
		internal TextBox txtActivationCode;
		internal Button btnEvaluate = new Button();
		internal Button btnActivate = new Button();
		internal Button btnCancel = new Button();
		#endregion

		public RegisterReminderForm()
		{
			this.ClientSize = new Size(460, 400);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;

			this.lblApplication.SetBounds(12, 12, 436, 48);
			this.lblDays.SetBounds(12, 64, 436, 32);
			this.Controls.Add(this.lblApplication);
			this.Controls.Add(this.lblDays);

			// Each delegate reads its URL property when the link is clicked, not here, so values
			// set after construction are the ones opened.
			this.AddLink("Product home page", 100, delegate { CymeTroApp.BBOpenLink(this.BBProductURL); });
			this.AddLink("Buy a licence", 120, delegate { CymeTroApp.BBOpenLink(this.BBRegisterURL); });
			this.AddLink("Ask for an activation code", 140, delegate { CymeTroApp.BBOpenLink(this.BBActivationEmail); });

			this.txtFirstName		= this.AddField("First name", 170);
			this.txtLastName		= this.AddField("Last name", 198);
			this.txtEmail			= this.AddField("E-mail", 226);
			this.txtSerialNumber	= this.AddField("Serial number", 254);
			this.txtActivationCode	= this.AddField("Activation code", 282);

			this.lblMessage.SetBounds(12, 314, 436, 36);
			this.lblMessage.ForeColor = Color.DarkRed;
			this.Controls.Add(this.lblMessage);

			this.AddButton(this.btnActivate, "&Activate", 150, this.btnActivate_Click);
			this.AddButton(this.btnEvaluate, "&Evaluate", 250, this.btnEvaluate_Click);
			this.AddButton(this.btnCancel, "&Cancel", 350, this.btnCancel_Click);
			// Enter runs Evaluate and Escape runs Cancel; all three buttons share the bottom row
			// at y 360.
			this.AcceptButton = this.btnEvaluate;
			this.CancelButton = this.btnCancel;
		}

		#region Layout helpers
		private void AddLink(string text, int top, LinkLabelLinkClickedEventHandler handler)
		{
			LinkLabel link = new LinkLabel();
			link.Text = text;
			link.SetBounds(12, top, 436, 18);
			link.LinkClicked += handler;
			this.Controls.Add(link);
		}
		/// <summary>
		/// The caption sits 3 pixels below the box's top so that it lines up with the text, and the
		/// box is returned for the caller to keep in a field.
		/// </summary>
		private TextBox AddField(string caption, int top)
		{
			Label label = new Label();
			label.Text = caption;
			label.SetBounds(12, top + 3, 110, 20);
			TextBox textBox = new TextBox();
			textBox.SetBounds(126, top, 322, 22);
			this.Controls.Add(label);
			this.Controls.Add(textBox);
			return textBox;
		}
		private void AddButton(Button button, string text, int left, EventHandler handler)
		{
			button.Text = text;
			button.SetBounds(left, 360, 90, 28);
			button.Click += handler;
			this.Controls.Add(button);
		}
		#endregion

		#region Events
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			this.Text = this.BBFormCaption;
			this.lblApplication.Text = this.BBApplicationName + "\r\nVersion " + this.BBProductVersion + "\r\n" + this.BBCopyRightName;

			// Uses the same test as the Evaluate button, so the label and the button always agree
			// on whether days remain.
			if (this.IsEvaluationRunning())
			{
				this.lblDays.Text = "You have used " + this.BBEvaluationPeriodElapsed + " of " + this.BBProductEvaluationPeriod
					+ " evaluation days; " + (this.BBProductEvaluationPeriod - this.BBEvaluationPeriodElapsed) + " days are left.";
			}
			else
			{
				this.lblDays.Text = "The evaluation period is over. Please register to go on using " + this.BBApplicationName + ".";
			}
		}

		/// <summary>
		/// The buttons set a status before they call Close, so this only fills in cancel when the
		/// window is closed some other way, such as its close box.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Closing without a choice cancels
			if (String.IsNullOrEmpty(this.BBRegistrationStatus))
			{
				this.BBRegistrationStatus = RegConst.REG_STATUS_CANCEL;
			}
			base.OnFormClosing(e);
		}

		private void btnEvaluate_Click(object sender, EventArgs e)
		{
			// Days elapsed are -1 when unknown, which ends the evaluation too
			if (this.IsEvaluationRunning())
			{
				this.BBRegistrationStatus = RegConst.REG_STATUS_EVALUATE;
				this.Close();
			}
			else
			{
				this.lblMessage.Text = "The evaluation period is over. Please activate the product.";
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.BBRegistrationStatus = RegConst.REG_STATUS_CANCEL;
			this.Close();
		}

		private void btnActivate_Click(object sender, EventArgs e)
		{
			string serial_number	= this.txtSerialNumber.Text.Trim();
			string activation_code	= this.txtActivationCode.Text.Trim();

			// Registration builds its encryption key from the names and e-mail in the product's key,
			// so they are stored before the codes are checked
			string strProductRegistryInnerPath = "Software\\" + this.BBRegistryRoot + "\\" + this.BBProduct + "\\";
			// CreateSubKey opens the key or creates it under LocalMachine; the three values below
			// stay written even if a check further down fails.
			Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(strProductRegistryInnerPath);
			rk.SetValue(RegConst.REG_REGISTRY_KEY_VAL_FIRST_NAME, this.txtFirstName.Text.Trim());
			rk.SetValue(RegConst.REG_REGISTRY_KEY_VAL_LAST_NAME, this.txtLastName.Text.Trim());
			rk.SetValue(RegConst.REG_REGISTRY_KEY_VAL_REG_EMAIL, this.txtEmail.Text.Trim());

			// Gets the same registry root and product as this form, so its checks look at the key
			// written above.
			Registration lRegistration = new Registration();
			lRegistration.BBProduct = this.BBProduct;
			lRegistration.BBRegistryRoot = this.BBRegistryRoot;

			// The serial number is checked first; on any failure only that message is shown and no
			// serial number or token is stored.
			if (!lRegistration.ValidateSerialNumber(serial_number))
			{
				this.lblMessage.Text = "The serial number is not valid.";
				return;
			}
			if (!lRegistration.ValidatedActivationCode(activation_code))
			{
				this.lblMessage.Text = "The activation code is not valid for this computer.";
				return;
			}

			// The same tokens that Registration.IsProductActivated builds: the machine name encrypted
			// twice, then the product name followed by that verification code, encrypted
			string computer_name		= lRegistration.Encrypt(System.Text.Encoding.GetEncoding(0).GetBytes(Environment.MachineName));
			// Each step encrypts the bytes of the previous string, so the stored token depends on
			// both this machine's name and the upper-cased product name.
			string verification_code	= lRegistration.Encrypt(System.Text.Encoding.GetEncoding(0).GetBytes(computer_name));
			string activation_token		= lRegistration.Encrypt(System.Text.Encoding.GetEncoding(0).GetBytes(this.BBProduct.ToUpper() + verification_code));

			rk.SetValue(RegConst.REG_REGISTRY_KEY_VAL_SERIAL_NUMBER, serial_number);
			rk.SetValue(RegConst.REG_REGISTRY_KEY_VAL_VERYFICATION_CODE, verification_code);
			rk.SetValue(RegConst.REG_REGISTRY_KEY_VAL_ACTIVATION_CODE, activation_token);
			// Flush pushes the values to storage before the form reports success.
			Microsoft.Win32.Registry.LocalMachine.Flush();

			CymeTroApp.BBJustActivated = true;
			this.BBRegistrationStatus = RegConst.REG_STATUS_REGISTERED;
			this.Close();
		}
		#endregion

		private bool IsEvaluationRunning()
		{
			// Example: with a period of 14, elapsed 13 gives true, while elapsed 14 or -1 gives
			// false.
			return this.BBEvaluationPeriodElapsed >= 0 && this.BBEvaluationPeriodElapsed < this.BBProductEvaluationPeriod;
		}
	}
}
