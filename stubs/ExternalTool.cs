// Part of the stand-ins in stubs/: runs a program of this machine (gs, antiword) for them.
using System;
using System.Diagnostics;
using System.Text;

namespace Stubs
{
    internal static class ExternalTool
    {
        /// <summary>
        /// Returns what the program wrote to standard output. A non-zero exit throws with what it
        /// wrote.
        /// </summary>
        internal static string Run(string fileName, string arguments)
        {
            var start = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new Exception((error.Result + output).Trim());
                }

                return output;
            }
        }
    }
}
