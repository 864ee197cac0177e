using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Zalrivex.Skyline.Converter.Common
{
    public class Common
    {
        /// <summary>
        /// The PDF library beside the programs.
        /// </summary>
        public static string DllPath => Path.Combine(Path.GetDirectoryName(typeof(Common).Assembly.Location),
            Environment.Is64BitProcess ? "DebenuPDFLibrary64DLL1115.dll" : "DebenuPDFLibraryDLL1115.dll");

        /// <summary>
        /// Counts the page objects of a PDF file. Throws when the file cannot be read.
        /// </summary>
        public static int GetPdfPageCount(string pdfPath)
        {
            string content = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(pdfPath));
            return Regex.Matches(content, @"/Type\s*/Page[^s]").Count;
        }
    }
}
