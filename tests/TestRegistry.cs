/*
 * Points Mono's registry at a new temporary folder, then lets tests reset the product's static
 * settings, clear its LocalMachine key, store an encrypted install date and build a matching
 * Registration. Call NewProduct first, since the other helpers read the CymeTroApp fields it sets.
 * Tests run one at a time because they share those fields and one registry folder.
 */
using System;
using System.IO;
using CymeTro.ControlCentre;
using CymeTro.RenvaLin;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CymeTro.Tests
{
    /// <summary>
    /// Mono's registry in a temporary folder, and the product set up as Program sets it up.
    /// </summary>
    internal static class TestRegistry
    {
        internal const string InstallDateKey = "5VIZDQBSR3M9EY2NH6JUO4WA81GTLCFKPX07";

        static TestRegistry()
        {
            // This runs before any member of this class is used, so these helpers open the
            // registry only after the variable is set.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewFolder());
        }

        internal static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "RenvaLin.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        internal static string ProductPath
        {
            get { return "Software\\" + CymeTroApp.BBRegistryRoot + "\\" + CymeTroApp.BBProduct + "\\"; }
        }

        // A product with no licence data stored yet
        internal static void NewProduct()
        {
            CymeTroApp.BBRegistryRoot = "LantaZa";
            CymeTroApp.BBProduct = DTInfo.APP_NAME;
            CymeTroApp.BBApplicationName = DTInfo.APP_NAME;
            CymeTroApp.BBProductEvaluationPeriod = 14;
            // With false, no exception is thrown when the key is absent, as in a fresh folder.
            Registry.LocalMachine.DeleteSubKeyTree(ProductPath, false);
        }

        internal static void StoreInstallDate(int daysBack)
        {
            // A daysBack of 3 stores the date three days before today, as a string encrypted with
            // InstallDateKey.
            Registry.LocalMachine.CreateSubKey(ProductPath).SetValue(RegConst.REG_REGISTRY_KEY_VAL_INSTALATION_DATE,
                Encryptor.Encrypt(DateTime.Today.AddDays(-daysBack).ToString(), InstallDateKey));
        }

        internal static Registration NewRegistration()
        {
            Registration lRegistration = new Registration();
            lRegistration.BBProduct = CymeTroApp.BBProduct;
            lRegistration.BBRegistryRoot = CymeTroApp.BBRegistryRoot;
            return lRegistration;
        }
    }
}
