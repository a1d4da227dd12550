/*
 * Wraps System.Diagnostics calls to find a process by name, read its executable path, and launch a
 * program. StartProcess either waits for the child and returns its standard output, or, when
 * killme is set, runs DetachFromParentProcess and then kills the current process.
 */
using System;
using System.Diagnostics;

namespace ValnoVio.Utils
{
    public static class ProcessExt
    {
        public static Process ByName(string name)
        {
            Process[] processes = Process.GetProcessesByName(name);
            // With no process of that name the result is null; otherwise the first array element
            // is returned.
            if (processes.Length == 0)
                return null;

            return processes[0];
        }

        public static string GetPath(Process process)
        {
            return process.MainModule.FileName;
        }

        public static Process GetMyProcess()
        {
            return Process.GetCurrentProcess();
        }

        public static string StartProcess(
            string path,
            string args,
            bool killme = false)
        {
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = path;
                process.StartInfo.Arguments = args;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = true;
                process.Start();

                // With killme the child's output is never read; this process is killed right after
                // the detach step.
                if (killme)
                {
                    DetachFromParentProcess(process);
                    GetMyProcess().Kill();
                    return string.Empty;
                }

                // Output is read to the end before WaitForExit, so a child filling the redirected
                // pipe cannot stall while this waits.
                string result = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return result;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        static void DetachFromParentProcess(Process process)
        {
            try
            {
                // Only on Win32NT does anything happen: the same Process object is reconfigured to
                // run cmd.exe with an echo and started again. Failures go to the console rather
                // than being thrown.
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
            catch (Exception e)
            {
                Console.WriteLine("Failed to detach child process: " + e.Message);
            }
        }
    }
}
