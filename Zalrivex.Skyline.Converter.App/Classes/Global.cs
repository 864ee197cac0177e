using System.Collections.Generic;
using Skyline.Upgrade.Classes;

namespace Zalrivex.Skyline.Converter.App.Classes
{
    /// <summary>
    /// Values shared across the program.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// The tables compared by the last database upgrade, the changed ones marked red.
        /// </summary>
        public static List<SkylineDbDiff> SkylineDiff = new List<SkylineDbDiff>();
    }
}
