using System;
using System.IO;

namespace Zalrivex.Skyline.Converter.Common
{
    /// <summary>
    /// Writes the programs' debug and error logs into the log folder.
    /// </summary>
    public static class DebugHelper
    {
        public const string LogFolder = @"C:\Skyline\Logfiles";

        private static readonly object FileLock = new object();

        public static bool CreateLogFile(string fileName)
        {
            try
            {
                Directory.CreateDirectory(LogFolder);
                string path = Path.Combine(LogFolder, fileName);
                if (!File.Exists(path))
                {
                    File.WriteAllText(path, string.Empty);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The connection string with the password masked, for the logs. String.Replace throws on an empty search
        /// string, so with no password the connection string is returned as it is.
        /// </summary>
        public static string MaskPassword(string connectionString, string password)
        {
            return string.IsNullOrEmpty(password) ? connectionString : connectionString.Replace(password, "******");
        }

        /// <summary>
        /// Appends one line to the log file, creating the folder and the file when needed.
        /// </summary>
        public static void LogMessage(string message, string fileName)
        {
            try
            {
                lock (FileLock)
                {
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(Path.Combine(LogFolder, fileName), message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // A log that cannot be written must not stop the program.
            }
        }
    }
}
