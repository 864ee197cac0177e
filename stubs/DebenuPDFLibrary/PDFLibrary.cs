// Stand-in for DebenuPDFLibraryDLL1115.PDFLibrary, see README.
// Renders PDF pages to JPEG files with the gs program. Like the library without a licence, it
// stays locked: UnlockKey refuses every key and a locked library renders nothing. Only a test
// may unlock it, through UnlockedForTests.

using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace DebenuPDFLibraryDLL1115
{
    public class PDFLibrary
    {
        /// <summary>
        /// Set by tests only: renders as if a key had been accepted. Nothing else sets it.
        /// </summary>
        public static bool UnlockedForTests;

        // The one loaded document (ID 1), or null.
        private string _fileName;
        private string _password;

        /// <summary>
        /// The native library path is not needed: the work is done by the gs program.
        /// </summary>
        public PDFLibrary(string dllFileName)
        {
        }

        /// <summary>
        /// True when the gs program that does the rendering can be found on the PATH.
        /// </summary>
        public bool LibraryLoaded()
        {
            string path = Environment.GetEnvironmentVariable("PATH") ?? "";
            foreach (string folder in path.Split(Path.PathSeparator))
            {
                if (folder.Length > 0 && File.Exists(Path.Combine(folder, "gs")))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Refuses every key (returns 0); no key is valid for this stand-in.
        /// </summary>
        public int UnlockKey(string licenseKey)
        {
            return 0;
        }

        /// <summary>
        /// Loads a PDF and returns 1, its document ID, or 0 when the file is not there.
        /// </summary>
        public int LoadFromFile(string fileName, string password)
        {
            if (!File.Exists(fileName))
            {
                return 0;
            }

            _fileName = fileName;
            _password = password;
            return 1;
        }

        /// <summary>
        /// Renders pages startPage to endPage of the loaded document. options 1 is JPEG, the only
        /// format here. The page number goes before the extension: "dir/0000.jpg" gives
        /// "dir/00001.jpg" for page 1, "dir/.jpg" gives "dir/1.jpg". Returns 1 on success, 0 when
        /// locked or on failure.
        /// </summary>
        public int RenderDocumentToFile(double dpi, int startPage, int endPage, int options, string fileName)
        {
            if (!UnlockedForTests || _fileName == null || options != 1 || endPage < startPage)
            {
                return 0;
            }

            string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
            if (!Directory.Exists(folder))
            {
                return 0;
            }

            // gs numbers its pages from 1 whatever the first page, so it writes into a folder of
            // its own and each file is then moved to its real page number.
            string renderFolder = Path.Combine(Path.GetTempPath(), "pdflibrary-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(renderFolder);
            try
            {
                string arguments = "-q -dSAFER -sDEVICE=jpeg"
                    + " -r" + dpi.ToString(CultureInfo.InvariantCulture)
                    + " -dFirstPage=" + startPage + " -dLastPage=" + endPage;
                if (!string.IsNullOrEmpty(_password))
                {
                    arguments += " \"-sPDFPassword=" + _password + "\"";
                }

                arguments += " -o \"" + Path.Combine(renderFolder, "%d.jpg") + "\" \"" + _fileName + "\"";
                if (RunGs(arguments) != 0)
                {
                    return 0;
                }

                string extension = Path.GetExtension(fileName);
                string name = fileName.Substring(0, fileName.Length - extension.Length);
                int rendered = 0;
                for (int page = startPage; page <= endPage; page++)
                {
                    string renderedFile = Path.Combine(renderFolder, (page - startPage + 1) + ".jpg");
                    if (!File.Exists(renderedFile))
                    {
                        break;
                    }

                    string target = name + page + extension;
                    if (File.Exists(target))
                    {
                        File.Delete(target);
                    }

                    File.Move(renderedFile, target);
                    rendered++;
                }

                return rendered > 0 ? 1 : 0;
            }
            finally
            {
                Directory.Delete(renderFolder, true);
            }
        }

        /// <summary>
        /// Forgets the loaded document; returns 1 when documentId is the loaded one, else 0.
        /// </summary>
        public int RemoveDocument(int documentId)
        {
            if (documentId != 1 || _fileName == null)
            {
                return 0;
            }

            _fileName = null;
            _password = null;
            return 1;
        }

        private static int RunGs(string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("gs", arguments);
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
