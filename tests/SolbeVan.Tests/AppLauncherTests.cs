/*
 * Runs AppLauncher.exe from the test's base directory inside the current AppDomain and checks its
 * exit code. Given a temporary shell script, the launcher must return 0 and the script must go on
 * to write its marker file. Given a missing path or no argument, it must return non-zero.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace SolbeVan.Tests
{
    public class AppLauncherTests
    {
        /// <summary>
        /// The launcher from the plug-in's build output, at the manifest's path.
        /// </summary>
        private static int RunLauncher(params string[] args)
        {
            // ExecuteAssembly returns the value that the launcher's entry point returns, and that
            // value is what the tests compare against 0.
            return AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppLauncher.exe"), args);
        }

        [Fact]
        public void TheLauncherStartsTheProgramAndExits()
        {
            string program = Path.Combine(Path.GetTempPath(), "launched-" + Guid.NewGuid().ToString("N"));
            string marker = program + ".started";
            // The script writes to its own path plus ".started", which is the marker. Because it
            // is made executable with chmod, this test needs a Unix-like system with sh and chmod.
            File.WriteAllText(program, "#!/bin/sh\necho started > \"$0.started\"\n");
            Process.Start("chmod", "+x " + program).WaitForExit();

            Assert.Equal(0, RunLauncher(program));
            // Polls up to 50 times at 100 ms each, about 5 seconds, because the script may finish
            // after the launcher has already returned.
            for (int i = 0; i < 50 && !File.Exists(marker); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(File.Exists(marker));
            File.Delete(program);
            File.Delete(marker);
        }

        [Fact]
        public void TheLauncherFailsWithoutAProgram()
        {
            Assert.NotEqual(0, RunLauncher(Path.Combine(Path.GetTempPath(), "no-such-program")));
            Assert.NotEqual(0, RunLauncher());
        }
    }
}
