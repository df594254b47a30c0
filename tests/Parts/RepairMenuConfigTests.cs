/*
 * Tests the menu-option repair tool end to end by running it as a separate mono process. Run
 * copies the executable and Platform.dll into a temporary <root>\Bin folder, points HOME at the
 * root, and returns the exit code with all standard output. Each test makes its own GUID-named
 * root, checks the result and deletes the root. One test gives the tool three .opt.menu files and
 * checks the counts it prints and the edits it makes. The other runs the tool as an unprivileged
 * user and expects it to refuse.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.Parts
{
    public class RepairMenuConfigTests
    {
        // Runs the tool as its own program from <root>\Bin on the <root>\Settings folder.
        private static (int code, string output) Run(string root, string user = null)
        {
            string bin = Path.Combine(root, "Bin");
            Directory.CreateDirectory(bin);
            // Both files are copied from the folder the test assembly was loaded from, so they
            // must be built next to it. Passing true lets a rerun overwrite copies that are
            // already there.
            foreach (string file in new[] { "002_3SElreViaRepairMenuConfig.exe", "Platform.dll" })
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(RepairMenuConfigTests).Assembly.Location), file), Path.Combine(bin, file), true);
            // The path is quoted so that a temp folder with spaces in it still reaches mono as one
            // argument.
            string exe = "\"" + Path.Combine(bin, "002_3SElreViaRepairMenuConfig.exe") + "\"";
            // When a user name is given, runuser starts mono as that account, which is how the
            // second test drops administrative rights. Without a user name, the tool runs as the
            // test process's own user.
            var info = user == null ? new ProcessStartInfo("mono", exe) : new ProcessStartInfo("runuser", "-u " + user + " -- mono " + exe);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            // HOME is set to the temporary root so that the tool works on the Settings folder the
            // test prepared.
            info.EnvironmentVariables["HOME"] = root;
            using (Process process = Process.Start(info))
            {
                // The output is read to the end before waiting for exit, because waiting first
                // could block if the child fills the redirected pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }

        [Fact]
        public void RemovesTopLevelCommandIconConfigurationAndCountsFiles()
        {
            string root = Path.Combine(Path.GetTempPath(), "RepairMenuConfig" + Guid.NewGuid().ToString("N"));
            string settings = Path.Combine(root, "Settings");
            Directory.CreateDirectory(settings);
            // a.opt.menu has one top-level CommandIconConfiguration entry (x) and one inside a
            // List (y). Only the top-level entry is expected to be removed.
            File.WriteAllText(Path.Combine(settings, "a.opt.menu"),
                "<Options><Single Name=\"CommandIconConfiguration\">x</Single>" +
                "<List><Single Name=\"CommandIconConfiguration\">y</Single></List></Options>");
            // b has nothing to repair and must come back unchanged. c is unclosed XML and is
            // expected to count as the one error.
            File.WriteAllText(Path.Combine(settings, "b.opt.menu"), "<Options><Single Name=\"Other\">z</Single></Options>");
            File.WriteAllText(Path.Combine(settings, "c.opt.menu"), "<Options>");
            try
            {
                var (code, output) = Run(root);

                // The exit code is 0 even though one file failed, so a parse error is counted
                // rather than fatal. The counts are three analysed, one repaired (a) and one error
                // (c).
                Assert.Equal(0, code);
                Assert.Contains("Analyzed 3 file(s)", output);
                Assert.Contains("Repaired 1 file(s)", output);
                Assert.Contains("1 error(s)", output);
                string repaired = File.ReadAllText(Path.Combine(settings, "a.opt.menu"));
                Assert.DoesNotContain(">x<", repaired);
                Assert.Contains(">y<", repaired);
                Assert.Equal("<Options><Single Name=\"Other\">z</Single></Options>", File.ReadAllText(Path.Combine(settings, "b.opt.menu")));
            }
            finally
            {
                // The recursive delete removes Bin, Settings and the repaired files even when an
                // assertion has failed.
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void WithoutAdministratorRightsItStopsWithExitCodeOne()
        {
            string root = Path.Combine(Path.GetTempPath(), "RepairMenuConfig" + Guid.NewGuid().ToString("N"));
            try
            {
                // Run creates <root>\Bin, so the root exists for the Delete in finally even though
                // this test writes no settings.
                var (code, output) = Run(root, "nobody");

                // Without rights, the tool prints the privilege message and exits with 1 before
                // touching any files.
                Assert.Equal(1, code);
                Assert.Contains("You must run this tool with administrative privileges.", output);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
