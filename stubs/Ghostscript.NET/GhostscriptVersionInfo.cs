// Stand-in for Ghostscript.NET's GhostscriptVersionInfo, see README.
// Under Mono the "dll" beside the programs is the installed libgs; the work is done by
// running the gs program, so the path is only kept.

namespace Ghostscript.NET
{
    public class GhostscriptVersionInfo
    {
        public GhostscriptVersionInfo(string dllPath)
        {
            DllPath = dllPath;
        }

        public string DllPath { get; private set; }
    }
}
