// Stand-in for the Neevia Document Converter's installer, see README.
// Usage: mono bin/NeeviaInstall.exe <folder>
// Creates <folder>/DEF_FOLDERS/IN, <folder>/DEF_FOLDERS/ERROR and <folder>/temp, and writes the
// full path of <folder> as the value PATH of HKLM\SOFTWARE\Neevia.Com\docConverterPro, where the
// programs look for the installation.

using System;
using System.IO;
using Microsoft.Win32;

namespace NeeviaInstall
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: NeeviaInstall.exe <folder>");
                return 1;
            }

            string folder = Path.GetFullPath(args[0]);
            Directory.CreateDirectory(Path.Combine(folder, "DEF_FOLDERS", "IN"));
            Directory.CreateDirectory(Path.Combine(folder, "DEF_FOLDERS", "ERROR"));
            Directory.CreateDirectory(Path.Combine(folder, "temp"));

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Neevia.Com\\docConverterPro"))
            {
                key.SetValue("PATH", folder);
                key.Flush();
            }

            Console.WriteLine("HKLM\\SOFTWARE\\Neevia.Com\\docConverterPro PATH = " + folder);
            return 0;
        }
    }
}
