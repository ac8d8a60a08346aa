/*
 * Starts the application. With no command-line arguments it fills the shared CymeTroApp settings,
 * prepares a Registration object and its reminder form, and builds the about box text. It opens
 * the main MDI window only when the license check or the reminder form reports a registered or
 * evaluation state. With any argument it takes the uninstall path, which looks for a /U=GUID
 * switch and starts the Windows installer for that product GUID. Errors in either path end in a
 * message box titled with DTInfo.APP_MSG_TITLE.
 */
using System;
using System.Windows.Forms;
using CymeTro.ControlCentre;

namespace CymeTro.RenvaLin
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                string[] cmdlineArgs = Environment.GetCommandLineArgs();
                // Cleared first so the flag is false on every path that does not confirm
                // registration.
                CymeTroApp.BBApplicationRegistered = false;
                // GetCommandLineArgs puts the executable path at index 0, so a length of 1 means
                // no arguments were given.
                if (cmdlineArgs.Length <= 1)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    CymeTroApp.BBCopyRightName = CymeTroApp.BBAssemblyCopyright;
                    CymeTroApp.BBProduct = CymeTroApp.BBAssemblyProduct;
                    CymeTroApp.BBProductVersion = CymeTroApp.BBAssemblyVersion;
                    CymeTroApp.BBRegistryRoot = "LantaZa";
                    CymeTroApp.BBApplicationName = CymeTroApp.BBProduct + " " + CymeTroApp.BBProductVersion;
                    CymeTroApp.BBProductURL = "http://www.product-vendor.example/SplitMergeProduct.aspx";
                    CymeTroApp.BBRegisterURL = "http://www.product-vendor.example/registration/register.aspx";
                    CymeTroApp.BBActivationEmail = "mailto:activation@product-vendor.example";
                    CymeTroApp.BBSupportEmail = "mailto:support@product-vendor.example";
                    CymeTroApp.BBHelpFilePath = "ValviRexHelp.chm";
                    CymeTroApp.BBOnLineHelpURL = "http://www.product-vendor.example/Products/FileSplitMergePro/webhelp/SplitMergeProductHelp.html";
                    // Evaluation length in days; used below for the days-left count and passed to
                    // the reminder form.
                    CymeTroApp.BBProductEvaluationPeriod = 14;
                    CymeTroApp.BBCymeTroURL = "http://www.product-vendor.example";
                    CymeTroApp.BBCompanyURL = "http://www.product-vendor.example";
                    // 
                    //Registration
                    //
                    Registration lRegistration = new Registration();
                    lRegistration.BBProduct = CymeTroApp.BBProduct;
                    lRegistration.BBRegistryRoot = CymeTroApp.BBRegistryRoot;
                    //Registration reminder form specific
                    lRegistration.CreateRegisterReminderForm();
                    // The reminder form gets the same name, version and link values as the
                    // application, and its elapsed days come from the Registration object.
                    lRegistration.RegisterReminderForm.BBCopyRightName = CymeTroApp.BBCopyRightName;
                    lRegistration.RegisterReminderForm.BBApplicationName = CymeTroApp.BBApplicationName;
                    lRegistration.RegisterReminderForm.BBRegistryRoot = CymeTroApp.BBRegistryRoot;
                    lRegistration.RegisterReminderForm.BBFormCaption = "Register";
                    lRegistration.RegisterReminderForm.BBProductURL = CymeTroApp.BBProductURL;
                    lRegistration.RegisterReminderForm.BBRegisterURL = CymeTroApp.BBRegisterURL;
                    lRegistration.RegisterReminderForm.BBActivationEmail = CymeTroApp.BBActivationEmail;
                    lRegistration.RegisterReminderForm.BBProduct = CymeTroApp.BBProduct;
                    lRegistration.RegisterReminderForm.BBProductVersion = CymeTroApp.BBProductVersion;
                    //Evaluation period days elapsed....
                    lRegistration.RegisterReminderForm.BBEvaluationPeriodElapsed = lRegistration.BBGetElapsedDays;
                    lRegistration.RegisterReminderForm.BBProductEvaluationPeriod = CymeTroApp.BBProductEvaluationPeriod;
                    // Days left is the period minus elapsed days: with 14 days and 5 elapsed it is
                    // 9, and it goes below zero once more than 14 days have passed.
                    int lDaysLeft = CymeTroApp.BBProductEvaluationPeriod - lRegistration.BBGetElapsedDays;
                    string lAboutBoxDescription = "LICENSE INFO  \r\n";

                    // Trial license text, kept as the about box text unless the check below
                    // reports REGISTERED.
                    lAboutBoxDescription = lAboutBoxDescription
                                            + "This product is a fully functional trial version. Any one can use this for any purpose that does not violate any law. \r\n\r\n"
                                            + "EVALUATION PERIOD \r\n" + CymeTroApp.BBProduct + " has a " + CymeTroApp.BBProductEvaluationPeriod.ToString() + " days of evaluation period and you have " + lDaysLeft.ToString() + " days left to evaluate. \r\n\r\n"
                                            + "WARNING \r\nUnauthorized reproduction of this application, may result in civil and/or criminal penalties.";
                    CymeTroApp.BBAboutBoxDescription = lAboutBoxDescription;
                    //
                    // registration control for Administrator and main program
                    //

                    string lValidityflag = lRegistration.ValidityCheck();

                    if (lValidityflag == "REGISTERED")
                    {
                        //Already registered application
                        CymeTroApp.BBApplicationRegistered = true;
                        // Registered builds replace the trial text with the licensee's name, email
                        // and serial number.
                        lAboutBoxDescription = "LICENSE INFO  \r\n"
                                            + "This product is a fully functional registered version. The product can be used for "
                                            + "any purpose that does not violate any country/international law.\r\n\r\n"
                                            + "LICENSED TO \r\n\t " + lRegistration.BBfirst_name
                                            + "  \r\n\t " + lRegistration.BBlast_name
                                            + "  \r\n\t " + lRegistration.BBemail + "  \r\n"
                                            + "Serial Number: " + CymeTroApp.BBGetSerialNumber() + "  \r\n\r\n"
                                            + "WARNING \r\nUnauthorized reproduction of this application, may result in "
                                            + "civil and/or criminal penalties.";
                        CymeTroApp.BBAboutBoxDescription = lAboutBoxDescription;
                        Application.Run(new MDIMain());
                    }
                    else
                    {
                        // EVALUATE or an empty result shows the reminder form; any other
                        // non-registered value reaches the bare return below and ends Main without
                        // a window.
                        if (lValidityflag == "EVALUATE" | lValidityflag == "")
                        {
                            lRegistration.ShowRegisterReminder();
                            // The form's status decides what happens next: CANCEL or empty exits,
                            // EVALUATE or REGISTERED starts the main window.
                            lRegistration.RegistrationStatus = lRegistration.RegisterReminderForm.BBRegistrationStatus;
                            // Application.Exit here does not leave Main, since no message loop is
                            // running yet; execution continues to the start check below.
                            if (lRegistration.RegistrationStatus == "CANCEL" | String.IsNullOrEmpty(lRegistration.RegistrationStatus))
                            {
                                try
                                {
                                    //Registration no longer in use so release it....
                                    lRegistration = null;
                                }
                                catch (Exception)
                                {
                                }
                                finally
                                {
                                    //Registration cancelled so just exit...
                                    Application.Exit();
                                }
                            }
                            bool lStartApplication = false;
                            // After a cancel lRegistration is null, so reading its status throws;
                            // the catch calls Application.Exit and lStartApplication stays false,
                            // so no window opens.
                            try
                            {
                                lStartApplication = (lRegistration.RegistrationStatus == "EVALUATE" || lRegistration.RegistrationStatus == "REGISTERED");
                            }
                            catch (Exception)
                            {
                                Application.Exit();
                            }
                            if (lStartApplication)
                            {
                                Application.Run(new MDIMain());
                            }
                        }
                        else
                        {
                            //Last resort 
                            return;
                        }
                    }
                }
                else
                {
                    //Uninstall
                    program_uninstall();
                }
            }
            catch (Exception ex)
            {
                // An exception that escapes setup, the license check or Application.Run is shown
                // as a message box, after which Main returns.
                MessageBox.Show(ex.Message.ToString(), RenvaLin.DTInfo.APP_MSG_TITLE, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Handles launches with arguments: each argument is split on '=' and only one whose first
        /// part is /u, in any case, is acted on.
        /// </summary>
        private static void program_uninstall()
        {
            try
            {
                string[] cmdlineArgs = Environment.GetCommandLineArgs();
                //Assume /U={{GUID}}....
                foreach (string s in cmdlineArgs)
                {
                    //WE ONLY NEED TO DEAL WITH THE /U SWITCH...
                    if (s.Split("=".ToCharArray())[0].ToLower() == "/u")
                    {
                        // An argument of just /u has no part after '=', so indexing [1] throws and
                        // the catch below shows the message and exits.
                        string lProductIDGUID = s.Split("=".ToCharArray())[1].Trim();
                        Guid lProductID;
                        if (Guid.TryParse(lProductIDGUID, out lProductID))
                        {
                            String sys32 = Environment.GetFolderPath(Environment.SpecialFolder.System);
                            // The GUID is formatted with "B", giving the braced form, and passed
                            // after /i to msiexec.exe from the system folder.
                            System.Diagnostics.ProcessStartInfo proinfo = new System.Diagnostics.ProcessStartInfo(sys32 + "\\msiexec.exe", "/i " + lProductID.ToString("B"));
                            System.Diagnostics.Process.Start(proinfo);
                        }
                        // Exit is requested for any /u argument, whether or not its GUID parsed;
                        // with no /u argument the method returns without calling Exit.
                        Application.Exit();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), RenvaLin.DTInfo.APP_MSG_TITLE, MessageBoxButtons.OK);
                Application.Exit();
            }
        }
    }
}
