namespace Zalrivex.Skyline.Converter.Common
{
    public class ConverterEnums
    {
        /// <summary>
        /// The kind of an event log entry.
        /// </summary>
        public enum ErrLogType
        {
            Error,
            Warning,
            Information
        }
    }
}
