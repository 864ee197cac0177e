// Stand-in for Ghostscript.NET's GhostscriptPageInkCoverage, see README.

namespace Ghostscript.NET
{
    /// <summary>
    /// Ink coverage of one page in percent, e.g. C = 8.03 for 8.03 %.
    /// </summary>
    public class GhostscriptPageInkCoverage
    {
        public int Page { get; set; }

        public double C { get; set; }

        public double M { get; set; }

        public double Y { get; set; }

        public double K { get; set; }

        public bool IsValid { get; set; }
    }
}
