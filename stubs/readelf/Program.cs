// Stand-in for readelf.exe, the binutils readelf that the product ships in Util\ELF beside the
// symbol file parser. It runs GNU readelf (/usr/bin/readelf, Debian's binutils) with the same
// arguments and writes its output with CRLF line ends, as the Windows build of readelf does.
using System;
using System.Diagnostics;
using System.Linq;

namespace ReadElf
{
    internal static class Program
    {
        private const string READELF = "/usr/bin/readelf";

        private static int Main(string[] args)
        {
            var info = new ProcessStartInfo(READELF, string.Join(" ", args.Select(a => "\"" + a.Replace("\"", "\\\"") + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };

            using (Process proc = Process.Start(info))
            {
                string output = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
                Console.Out.Write(output.Replace("\r\n", "\n").Replace("\n", "\r\n"));
                Console.Out.Flush();
                return proc.ExitCode;
            }
        }
    }
}
