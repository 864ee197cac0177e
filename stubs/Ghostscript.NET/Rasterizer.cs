// Stand-in for the Ghostscript.NET.Rasterizer namespace, see README.
// The App imports this namespace and uses nothing from it; this class only makes it exist.

namespace Ghostscript.NET.Rasterizer
{
    internal static class NamespacePlaceholder
    {
    }
}
