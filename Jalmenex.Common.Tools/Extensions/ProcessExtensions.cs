using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Jalmenex.Common.Tools.Extensions
{
    /// <summary>
    /// Starts, finds and brings forward a program given by the path of its executable. The process
    /// is found by the file name without ".exe".
    /// </summary>
    public static class ProcessExtensions
    {
        public static bool IsProcessRunning(this string executablePath) => GetProcess(executablePath) != null;

        /// <summary>
        /// Starts the program with the current culture name as its only argument, unless it is
        /// already running, and brings it forward.
        /// </summary>
        public static void ExecuteProcess(this string executablePath)
        {
            var process = GetProcess(executablePath);
            if (process == null)
            {
                process = new Process();
                process.StartInfo.FileName = executablePath;
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.Arguments = CultureInfo.CurrentCulture.Name;
                process.Start();
            }

            Activate(process);
        }

        public static void ActivateProcess(this string executablePath) => Activate(GetProcess(executablePath));

        private static Process GetProcess(string executablePath)
        {
            // Only ".exe" is dropped: a name such as "ConfigurationMaster.App" keeps its dot.
            var processName = Path.GetFileName(executablePath);
            if (processName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            {
                processName = processName[..^4];
            }

            return Process.GetProcesses().FirstOrDefault(p => p.ProcessName.Equals(processName));
        }

        private static void Activate(Process process)
        {
            // Window activation exists on Windows only; elsewhere the window manager decides.
            if (process == null || !OperatingSystem.IsWindows())
            {
                return;
            }

            SetForegroundWindow(process.MainWindowHandle);
            ShowWindowAsync(process.MainWindowHandle, 1); // 1 = SW_SHOWNORMAL
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
    }
}
