// Stand-in for the Neevia Document Converter COM class (Neevia.docConverter), see README.
// Documents go to PDF with LibreOffice headless (soffice), PDFs go to JPG and pages are
// extracted with Ghostscript (gs). Each program runs under coreutils' timeout, bounded by
// timeOut.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Neevia
{
    public class docConverter
    {
        // Conversions started by submitFileEx, by full input path; the result is true when the
        // output was written.
        private readonly Dictionary<string, Task<bool>> _conversions = new Dictionary<string, Task<bool>>();

        private string _outputFormat = "PDF";

        public docConverter()
        {
            timeOut = 1800;
        }

        /// <summary>
        /// Longest time in seconds a conversion may take before it is stopped and counts as
        /// failed; 0 means no limit. The default is 1800 (30 minutes).
        /// </summary>
        public int timeOut { get; set; }

        /// <summary>
        /// The parsers' settings (e.g. "PSPDF", "ParserTimeout") have no counterpart here and are
        /// ignored.
        /// </summary>
        public void setParserParameter(string parser, string name, string value)
        {
        }

        /// <summary>
        /// "DocumentOutputFormat" is "PDF" (the default) or "JPG". Other settings, such as
        /// "PDFAutoRotatePage", have no counterpart here and are ignored.
        /// </summary>
        public void setParameter(string name, string value)
        {
            if (name == "DocumentOutputFormat")
            {
                _outputFormat = value.ToUpperInvariant();
            }
        }

        /// <summary>
        /// Starts converting file in the background, writing into outFolder, and returns 0; returns
        /// 1 when the file is not there or the output format is unknown. PDF output is
        /// "outFolder/name.pdf" (a PDF input is copied); JPG output is one file a page,
        /// "outFolder/name1.jpg", "name2.jpg" .... A file that fails is moved to errFolder when one
        /// is given. baseFolder is not used.
        /// </summary>
        public int submitFileEx(string file, string outFolder, string errFolder, string baseFolder)
        {
            if (!File.Exists(file) || (_outputFormat != "PDF" && _outputFormat != "JPG"))
            {
                return 1;
            }

            string inputFile = Path.GetFullPath(file);
            string outputFolder = Path.GetFullPath(outFolder);
            string format = _outputFormat;
            int seconds = timeOut;
            _conversions[inputFile] = Task.Run(() => Convert(inputFile, format, outputFolder, errFolder, seconds));
            return 0;
        }

        /// <summary>
        /// 2 while the conversion of file runs, 0 when its output is written, 1 when it failed or
        /// was never submitted to this converter.
        /// </summary>
        public int checkStatusEx(string file, string outFolder, string errFolder)
        {
            Task<bool> conversion;
            if (!_conversions.TryGetValue(Path.GetFullPath(file), out conversion))
            {
                return (int)DocumentStatus.DS_ERROR;
            }

            if (!conversion.IsCompleted)
            {
                return (int)DocumentStatus.DS_INPROGRESS;
            }

            return conversion.Result ? (int)DocumentStatus.DS_COMPLETE : (int)DocumentStatus.DS_ERROR;
        }

        public void doSleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Writes pages fromPage to toPage of inputPdf to outputPdf. Returns 0 on success, 1 on
        /// failure.
        /// </summary>
        public int extractPDFpages(string inputPdf, string outputPdf, int fromPage, int toPage)
        {
            string arguments = "-q -dSAFER -sDEVICE=pdfwrite -dFirstPage=" + fromPage + " -dLastPage=" + toPage
                + " -o \"" + outputPdf.Replace("%", "%%") + "\" \"" + inputPdf + "\"";
            if (File.Exists(outputPdf))
            {
                File.Delete(outputPdf);
            }

            return Run("gs", arguments, timeOut) == 0 && File.Exists(outputPdf) ? 0 : 1;
        }

        private static bool Convert(string file, string format, string outFolder, string errFolder, int seconds)
        {
            bool converted;
            try
            {
                Directory.CreateDirectory(outFolder);
                converted = format == "JPG" ? ConvertToJpg(file, outFolder, seconds) : ConvertToPdf(file, outFolder, seconds);
            }
            catch (Exception)
            {
                converted = false;
            }

            if (!converted && !string.IsNullOrEmpty(errFolder) && File.Exists(file))
            {
                try
                {
                    Directory.CreateDirectory(errFolder);
                    string errorFile = Path.Combine(errFolder, Path.GetFileName(file));
                    if (File.Exists(errorFile))
                    {
                        File.Delete(errorFile);
                    }

                    File.Move(file, errorFile);
                }
                catch (Exception)
                {
                    // The input stays where it is; the status is an error either way.
                }
            }

            return converted;
        }

        private static bool ConvertToPdf(string file, string outFolder, int seconds)
        {
            string outputFile = Path.Combine(outFolder, Path.GetFileNameWithoutExtension(file) + ".pdf");
            if (string.Equals(Path.GetExtension(file), ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                if (outputFile != file)
                {
                    File.Copy(file, outputFile, true);
                }

                return true;
            }

            if (File.Exists(outputFile))
            {
                File.Delete(outputFile);
            }

            // A profile folder of its own lets several conversions run at once, and lets it run as
            // root or with no home folder.
            string profileFolder = Path.Combine(Path.GetTempPath(), "soffice-" + Guid.NewGuid().ToString("N"));
            try
            {
                string arguments = "--headless --norestore \"-env:UserInstallation=" + new Uri(profileFolder).AbsoluteUri + "\""
                    + " --convert-to pdf --outdir \"" + outFolder + "\" \"" + file + "\"";
                return Run("soffice", arguments, seconds) == 0 && File.Exists(outputFile);
            }
            finally
            {
                if (Directory.Exists(profileFolder))
                {
                    Directory.Delete(profileFolder, true);
                }
            }
        }

        private static bool ConvertToJpg(string file, string outFolder, int seconds)
        {
            // gs puts the page number where %d is, so a '%' in the name is doubled.
            string name = Path.Combine(outFolder, Path.GetFileNameWithoutExtension(file));
            string firstPage = name + "1.jpg";
            if (File.Exists(firstPage))
            {
                File.Delete(firstPage);
            }

            // 150 dpi gives images larger than the 450 pixel previews made from them.
            string arguments = "-q -dSAFER -sDEVICE=jpeg -r150 -o \"" + name.Replace("%", "%%") + "%d.jpg\" \"" + file + "\"";
            return Run("gs", arguments, seconds) == 0 && File.Exists(firstPage);
        }

        // Runs program under timeout, which stops it and its children after the given seconds
        // (0 = no limit), and returns the exit code (124 when it timed out).
        private static int Run(string program, string arguments, int seconds)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("timeout", "-k 10 " + Math.Max(seconds, 0) + " " + program + " " + arguments);
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            using (Process process = Process.Start(startInfo))
            {
                Task<string> errors = process.StandardError.ReadToEndAsync();
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                errors.Wait();
                return process.ExitCode;
            }
        }
    }
}
