/*
 * Helpers over System.Diagnostics.Process that find a process by name, read its executable path,
 * and launch a program by path. After a launch they can optionally end the current process.
 */
using System;
using System.Diagnostics;

namespace CalvaVo.Utils
{
    public static class ProcessExt
    {
        public static Process ByName(string name)
        {
            var processCollection = Process.GetProcessesByName(name);
            // When several processes share the name, the first one the system returns is used;
            // null means none is running, and callers test for that.
            return processCollection.Length == 0 ? null : processCollection[0];
        }
        public static string GetPath(Process process)
        {
            // MainModule can throw for a process this one may not inspect or that has already
            // exited.
            return process.MainModule.FileName;
        }

        public static Process GetMyProcess()
        {
            return Process.GetCurrentProcess();
        }

        public static void StartProcess(string path, bool killme = false)
        {
            Process p = new Process();
            // Callers pass the path without an extension, so a path such as C:\App\Tool starts
            // C:\App\Tool.exe.
            p.StartInfo.FileName = path+".exe";
            p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            p.Start();
            if (killme)
            {
                // The same Process object is reused to start a short cmd.exe run before this
                // process ends itself.
                DetachFromParentProcess(p);
                // Kill ends this process at once, so no caller code after StartProcess runs when
                // killme is true.
                GetMyProcess().Kill();
            }
        }

        private static void DetachFromParentProcess(Process process)
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.RedirectStandardInput = true;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.WorkingDirectory = Environment.SystemDirectory;
                    process.StartInfo.FileName = "cmd.exe";
                    process.StartInfo.Arguments = "/C echo \"\"";

                    process.Start();
                }
            }
            catch (Exception ex)
            {
                // Errors are only printed, so the kill in StartProcess still follows.
                Console.WriteLine("Failed to detach child process: " + ex.Message);
            }
        }
    }
}
