/*
 * xUnit tests of the registration reminder's buttons, each starting from a product setup made by
 * TestRegistry. ShowReminder has a Registration create the form and copies the application name,
 * registry root, product, elapsed days and evaluation period onto it. It then shows the form
 * without blocking. The day counts in these tests require a 14-day period: 13 stored days leave 1
 * day and allow Evaluate, while 14 refuse it.
 */
using CymeTro.ControlCentre;
using Microsoft.Win32;
using Xunit;

namespace CymeTro.Tests
{
    public class ReminderTests
    {
        public ReminderTests()
        {
            TestRegistry.NewProduct();
        }

        // The reminder as Program sets it up, shown without waiting for it
        private static RegisterReminderForm ShowReminder()
        {
            Registration lRegistration = TestRegistry.NewRegistration();
            lRegistration.CreateRegisterReminderForm();
            RegisterReminderForm form = lRegistration.RegisterReminderForm;
            form.BBApplicationName = CymeTroApp.BBApplicationName;
            form.BBRegistryRoot = CymeTroApp.BBRegistryRoot;
            form.BBProduct = CymeTroApp.BBProduct;
            form.BBEvaluationPeriodElapsed = lRegistration.BBGetElapsedDays;
            form.BBProductEvaluationPeriod = CymeTroApp.BBProductEvaluationPeriod;
            // Show rather than ShowDialog, so the test can click buttons and read results while
            // the form is open.
            form.Show();
            return form;
        }

        [Fact]
        public void EvaluateInsideThePeriodGivesEvaluate()
        {
            TestRegistry.StoreInstallDate(13);
            RegisterReminderForm form = ShowReminder();

            Assert.Contains("1 days are left", form.lblDays.Text);
            form.btnEvaluate.PerformClick();

            Assert.Equal(RegConst.REG_STATUS_EVALUATE, form.BBRegistrationStatus);
            // Close hides the form, so Visible becomes false.
            Assert.False(form.Visible);
        }

        [Fact]
        public void EvaluateAfterThePeriodIsRefused()
        {
            TestRegistry.StoreInstallDate(14);
            RegisterReminderForm form = ShowReminder();

            form.btnEvaluate.PerformClick();

            Assert.True(form.Visible);
            Assert.NotEqual("", form.lblMessage.Text);
            // Closing after the refusal, with no status set, gives the cancel status through
            // OnFormClosing.
            form.Close();
            Assert.Equal(RegConst.REG_STATUS_CANCEL, form.BBRegistrationStatus);
        }

        [Fact]
        public void CancelGivesCancel()
        {
            RegisterReminderForm form = ShowReminder();

            form.btnCancel.PerformClick();

            Assert.Equal(RegConst.REG_STATUS_CANCEL, form.BBRegistrationStatus);
        }

        [Fact]
        public void ActivateWithMalformedSerialNumberIsRefused()
        {
            RegisterReminderForm form = ShowReminder();
            form.txtFirstName.Text = "Ann";
            form.txtLastName.Text = "Lee";
            form.txtEmail.Text = "ann@example.org";
            form.txtSerialNumber.Text = "ABCDE-12345";
            form.txtActivationCode.Text = "AAAAAAAAAAAAAAAAAAAAAA==";

            form.btnActivate.PerformClick();

            Assert.True(form.Visible);
            Assert.Contains("serial number", form.lblMessage.Text);
            // The names are written before the serial number check, while the activation token is
            // stored only after both checks pass.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(TestRegistry.ProductPath);
            Assert.Equal("Ann", rk.GetValue(RegConst.REG_REGISTRY_KEY_VAL_FIRST_NAME));
            Assert.Null(rk.GetValue(RegConst.REG_REGISTRY_KEY_VAL_ACTIVATION_CODE));
            form.Close();
        }
    }
}
