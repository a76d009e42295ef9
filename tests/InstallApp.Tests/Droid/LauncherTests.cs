/*
 * Runs the launcher as its own dotnet process, pointed at a fresh server fixture and a new
 * temporary Android data folder. A script of commands is fed on standard input, and the printed
 * output is checked screen by screen. Output is split on "\n> ", so the first piece is the screen
 * shown before any command and each later piece begins with the command that produced it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using InstallApp.Tests.Server;
using Xunit;

namespace InstallApp.Tests.Droid
{
    public class LauncherTests
    {
        /// <summary>
        /// The launcher as the README starts it (its own process, pointed at the server replacement), driven by
        /// a person's commands: log in, open the job list, go back and log out.
        /// </summary>
        [Fact]
        public void LauncherShowsTheScreensAsThePersonLogsInOpensTheJobListAndLogsOut()
        {
            var server = new ServerFixture();
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Launcher.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["TALVATRO_SERVER_URL"] = server.Url;
            start.Environment["INSTALLAPP_ANDROID_DATA"] = Path.Combine(Path.GetTempPath(), "installapp-launcher-" + Guid.NewGuid().ToString("N"));
            using (var launcher = Process.Start(start))
            {
                // Standard error is read in the background and thrown away, so a full error pipe
                // can't block the launcher while the test waits on standard output.
                launcher.ErrorDataReceived += (s, e) => { };
                launcher.BeginErrorReadLine();
                // The trailing empty entry ends the script with a newline, so the last command is
                // terminated too. The DFU app is installed before login, and "wait DashboardView"
                // holds the script until that screen appears, before the job list is picked.
                launcher.StandardInput.Write(string.Join("\n", "install installapp.droid.dfu", "type loginEdit tech1", "type passwordEditText tech1pass",
                    "type customerEditText 1", "tap privacyPolicyChckbox", "tap loginButton", "wait DashboardView", "pick Jobs", "back", "pick Log out", ""));
                // Closing input tells the launcher the script is over. ReadToEnd then returns only
                // after the launcher closes its output.
                launcher.StandardInput.Close();
                var screens = launcher.StandardOutput.ReadToEnd().Split("\n> ");
                // Waits up to 30000 ms (30 seconds); WaitForExit gives false if the process is
                // still running by then.
                Assert.True(launcher.WaitForExit(30000));

                Assert.Contains("[LoginView]", screens[0]);
                // Before any field is typed or the checkbox is ticked, the login button is
                // expected to show as disabled.
                Assert.Contains("loginButton \"Login\" (disabled)", screens[0]);
                Assert.Contains("privacyPolicyChckbox [x]", screens.Single(s => s.StartsWith("tap privacyPolicyChckbox")));
                var jobs = screens.Single(s => s.StartsWith("pick Jobs"));
                Assert.Contains("[JobListView]", jobs);
                // The job list is expected in this order: job 301 first, then 300.
                Assert.Contains("[0] \"301\"  \"Battery round\"", jobs);
                Assert.Contains("[1] \"300\"  \"New units at Havnegade\"", jobs);
                Assert.Contains("[DashboardView]", screens.Single(s => s.StartsWith("back")));
                // Each of the six tiles shows its image.
                Assert.Equal(6, screens.Single(s => s.StartsWith("back")).Split('\n').Count(l => l.Contains("ImageView") && l.Contains("<dashboard_")));
                Assert.Contains("[LoginView]", screens.Last());
                Assert.Equal(0, launcher.ExitCode);
            }
        }
    }
}
