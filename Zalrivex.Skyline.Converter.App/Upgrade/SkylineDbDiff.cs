using System.Drawing;

namespace Skyline.Upgrade.Classes
{
    /// <summary>
    /// One table of a database compared with the snapshot: red when it was changed, green when it already matched,
    /// grey when only the database has it.
    /// </summary>
    public class SkylineDbDiff
    {
        public string TableName { get; set; }

        public Color Colour { get; set; }
    }
}
