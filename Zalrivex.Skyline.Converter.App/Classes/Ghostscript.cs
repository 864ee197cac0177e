using System.Collections.Generic;
using Ghostscript.NET;

namespace Zalrivex.Skyline.Converter.App.Classes
{
    /// <summary>
    /// Ink coverage of a PDF through Ghostscript: the converter service's helper, used as it is.
    /// </summary>
    public static class Ghostscript
    {
        public static GhostscriptVersionInfo GetGhostscriptVersionInfo(string dllPath)
        {
            return NodeService.Classes.Ghostscript.GetGhostscriptVersionInfo(dllPath);
        }

        public static Dictionary<int, GhostscriptPageInkCoverage> GetInkCoverage(string pdfPath, int firstPage, int lastPage, GhostscriptVersionInfo versionInfo)
        {
            return NodeService.Classes.Ghostscript.GetInkCoverage(pdfPath, firstPage, lastPage, versionInfo);
        }
    }
}
