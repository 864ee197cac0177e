using System;
using System.Collections.Generic;
using System.IO;
using Ghostscript.NET;

namespace Zalrivex.Skyline.Converter.NodeService.Classes
{
    /// <summary>
    /// Ink coverage of a PDF through Ghostscript, whose library sits beside the programs.
    /// </summary>
    public static class Ghostscript
    {
        /// <summary>
        /// The Ghostscript library at dllPath, or null when it is not there.
        /// </summary>
        public static GhostscriptVersionInfo GetGhostscriptVersionInfo(string dllPath)
        {
            try
            {
                if (!File.Exists(dllPath))
                {
                    return null;
                }

                return new GhostscriptVersionInfo(dllPath);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The ink coverage of pages firstPage to lastPage, keyed by page number.
        /// </summary>
        public static Dictionary<int, GhostscriptPageInkCoverage> GetInkCoverage(string pdfPath, int firstPage, int lastPage, GhostscriptVersionInfo versionInfo)
        {
            return GhostscriptPdfInfo.GetInkCoverage(pdfPath, firstPage, lastPage, versionInfo);
        }
    }
}
