using System;

namespace Zalrivex.Skyline.Converter.Common
{
    /// <summary>
    /// A website whose uploads are converted, as the scheduler and the monitor see it.
    /// </summary>
    public class SkylineWebsite
    {
        public string Name { get; set; }

        public string URL { get; set; }

        public string UploadFolder { get; set; }

        public Guid SkylineInstanceId { get; set; }
    }

    /// <summary>
    /// How many converters are configured, whether all are offline, and a line on each.
    /// </summary>
    public class AvailablePdfConverters
    {
        public int Count { get; set; }

        public bool AllOffline { get; set; }

        public string ErrorMessage { get; set; }
    }
}
