/*
 * xUnit tests that launch the built program with bash through a start script found four folders
 * above the test output folder. MONO_REGISTRY_PATH points the registry at a new folder on each
 * launch. Run waits up to a minute for the process to exit and returns its standard output. One
 * test checks that an uninstall argument with a well-formed GUID prints the msiexec command; the
 * other checks that a plain start writes a CTL1 value into the product key's values file and then
 * does not exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace CymeTro.Tests
{
    /// <summary>
    /// The built program, started as the README starts it.
    /// </summary>
    public class ProgramTests
    {
        private static Process Start(string arguments, string registryFolder)
        {
            string start = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "start");
            ProcessStartInfo info = new ProcessStartInfo("bash", "\"" + start + "\" " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = registryFolder;
            return Process.Start(info);
        }

        private static string Run(string arguments)
        {
            Process process = Start(arguments, TestRegistry.NewFolder());
            // Output is read to the end before waiting, so a full output pipe cannot block the
            // process before it exits.
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(60000));
            return output;
        }

        [Fact]
        public void UninstallHandsTheBracedGuidToMsiexec()
        {
            // The GUID comes back lower-case and in braces, while a GUID cut short prints nothing.
            Assert.Equal("msiexec.exe /i {6f9619ff-8b86-d011-b42d-00c04fc964ff}\n", Run("/U=6F9619FF-8B86-D011-B42D-00C04FC964FF"));
            Assert.Equal("", Run("/U={6F9619FF-8B86}"));
        }

        [Fact]
        public void StartStoresTheInstallDateAndWaitsOnTheReminder()
        {
            string registryFolder = TestRegistry.NewFolder();
            string values = Path.Combine(registryFolder, "LocalMachine", "software", "lantaza", "cymetro split merge pro", "values.xml");
            Process process = Start("", registryFolder);
            try
            {
                // Polls every half second for up to a minute until the registry values file
                // appears.
                for (int i = 0; i < 120 && !File.Exists(values); i++)
                    Thread.Sleep(500);

                Assert.Contains("\"CTL1\"", File.ReadAllText(values));
                // Waits two more seconds so that an early exit would show up in HasExited.
                Thread.Sleep(2000);
                Assert.False(process.HasExited);
            }
            finally
            {
                // Killed whether or not the assertions pass, because the program does not exit on
                // its own.
                process.Kill();
            }
        }
    }
}
