using System;
using System.Diagnostics;

namespace Zalrivex.Skyline.Converter.Common
{
    public static class EventLogHelper
    {
        /// <summary>
        /// Writes to the Application event log under the given source, creating the source when needed.
        /// </summary>
        public static void WriteEventLog(string message, string source, ConverterEnums.ErrLogType type)
        {
            try
            {
                if (!EventLog.SourceExists(source))
                {
                    EventLog.CreateEventSource(source, "Application");
                }
                EventLogEntryType entryType = type == ConverterEnums.ErrLogType.Error ? EventLogEntryType.Error
                    : type == ConverterEnums.ErrLogType.Warning ? EventLogEntryType.Warning : EventLogEntryType.Information;
                EventLog.WriteEntry(source, message, entryType);
            }
            catch (Exception)
            {
                // The event log is not writable by this account; the debug log still has the message.
            }
        }
    }
}
