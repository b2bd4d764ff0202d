using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace genericsso
{
    public static class Extras
    {
        // Appends the message to the named log file in the current folder
        public static void Logger(string message, string fileName)
        {
            File.AppendAllText(fileName, message);
        }

        // Creates the empty data file
        public static void createFile(string path)
        {
            File.Create(path).Dispose();
        }

        public static bool IsProcessRunning(string processName)
        {
            return Process.GetProcessesByName(processName).Length > 0;
        }

        // Brings the main window of the named process to the front
        public static void BringProcessToFront(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                NativeMethods.SetForegroundWindow(process.MainWindowHandle);
            }
        }

        // Ref: https://www.pinvoke.net/
        public static class NativeMethods
        {
            [DllImport("user32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool BlockInput([MarshalAs(UnmanagedType.Bool)] bool fBlockIt);

            [DllImport("user32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool SetForegroundWindow(System.IntPtr hWnd);
        }
    }
}
