using System.Diagnostics;

namespace CYVIVEX.SmartStudio.Tools
{
    /// <summary>
    /// Runs the command line tools of the studio (SqlPackage, netsh, IIS Express).
    /// </summary>
    public static class CommandLineHelper
    {
        /// <summary>
        /// Starts the program with the arguments, without a window; with waitForExit the call
        /// returns when it ended. Returns the process id.
        /// </summary>
        public static int ExecuteProcess(string fileName, string arguments, bool waitForExit)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            Process process = Process.Start(startInfo);
            int id = process.Id;
            if (waitForExit)
                process.WaitForExit();
            return id;
        }
    }
}
