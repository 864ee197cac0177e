using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Zalrivex.Skyline.Converter.Common
{
    /// <summary>
    /// The settings shared by all the programs: one XML file beside them, written by the setup program and read by
    /// the services.
    /// </summary>
    public static class ConfigHelper
    {
        private static readonly object FileLock = new object();

        public static string SettingsFile => Path.Combine(Path.GetDirectoryName(typeof(ConfigHelper).Assembly.Location), "SkylineConverter.settings.xml");

        /// <summary>
        /// The value saved under the key, or null when there is none.
        /// </summary>
        public static string GetString(string key)
        {
            lock (FileLock)
            {
                return Load().Elements("add").Where(e => (string)e.Attribute("key") == key).Select(e => (string)e.Attribute("value")).FirstOrDefault();
            }
        }

        public static int? GetInt(string key)
        {
            return int.TryParse(GetString(key), out int value) ? value : (int?)null;
        }

        /// <summary>
        /// Reads "true"/"True" and "false"/"False"; null when missing or not a boolean.
        /// </summary>
        public static bool? GetBoolean(string key)
        {
            return bool.TryParse(GetString(key), out bool value) ? value : (bool?)null;
        }

        public static void Save(string key, string value)
        {
            lock (FileLock)
            {
                var root = Load();
                var element = root.Elements("add").FirstOrDefault(e => (string)e.Attribute("key") == key);
                if (element == null)
                {
                    element = new XElement("add", new XAttribute("key", key));
                    root.Add(element);
                }
                element.SetAttributeValue("value", value ?? string.Empty);
                root.Save(SettingsFile);
            }
        }

        private static XElement Load()
        {
            return File.Exists(SettingsFile) ? XElement.Load(SettingsFile) : new XElement("settings");
        }
    }
}
