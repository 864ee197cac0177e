// Stand-in for Ghostscript.NET's ink coverage call, see README.
// Runs the gs program with its inkcov device.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;

namespace Ghostscript.NET
{
    public static class GhostscriptPdfInfo
    {
        /// <summary>
        /// Measures the ink coverage of pages firstPage to lastPage of a PDF. The key is the page
        /// number. Returns an empty dictionary when gs gives no output or lastPage is before
        /// firstPage.
        /// </summary>
        public static Dictionary<int, GhostscriptPageInkCoverage> GetInkCoverage(string path, int firstPage, int lastPage, GhostscriptVersionInfo versionInfo)
        {
            Dictionary<int, GhostscriptPageInkCoverage> pages = new Dictionary<int, GhostscriptPageInkCoverage>();
            if (lastPage < firstPage)
            {
                return pages;
            }

            ProcessStartInfo startInfo = new ProcessStartInfo("gs");
            startInfo.Arguments = "-q -dSAFER -dFirstPage=" + firstPage + " -dLastPage=" + lastPage
                + " -sDEVICE=inkcov -o - \"" + path + "\"";
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;

            string output;
            using (Process process = Process.Start(startInfo))
            {
                Task<string> errors = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                errors.Wait();
            }

            // One line per page, e.g. " 0.00000  0.08033  0.08033  0.00000 CMYK OK", the values
            // being fractions of the page.
            int page = firstPage;
            foreach (string line in output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length < 6 || fields[4] != "CMYK")
                {
                    continue;
                }

                GhostscriptPageInkCoverage coverage = new GhostscriptPageInkCoverage();
                coverage.Page = page;
                coverage.C = Percent(fields[0]);
                coverage.M = Percent(fields[1]);
                coverage.Y = Percent(fields[2]);
                coverage.K = Percent(fields[3]);
                coverage.IsValid = fields[5] == "OK";
                pages[page] = coverage;
                page++;
            }

            return pages;
        }

        // A fraction such as "0.08033" becomes 8.03.
        private static double Percent(string fraction)
        {
            return Math.Round(double.Parse(fraction, CultureInfo.InvariantCulture) * 100, 2);
        }
    }
}
