using System;
using System.Diagnostics;
using System.IO;

namespace AppLauncher
{
    /// <summary>
    /// Starts the program whose path is its one argument and exits at once: 0 when the program
    /// started, 1 without an argument, 2 when the program can't start. The module waits for it and
    /// then finds the program's process by name.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: AppLauncher.exe \"<path of the program to start>\"");
                return 1;
            }

            string appPath = args[0];
            try
            {
                var startInfo = new ProcessStartInfo(appPath)
                {
                    UseShellExecute = false,
                    WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(appPath))
                };
                using (Process.Start(startInfo))
                {
                }
                return 0;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("Could not start " + appPath + ": " + exception.Message);
                return 2;
            }
        }
    }
}
