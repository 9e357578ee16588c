// Stand-in for Plugin.Settings (not served by the registry): the phone's preferences, kept in a JSON
// file so that values survive a restart. The file is MOBILEAPP_SETTINGS, by default
// settings.json under the user's local application data.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    internal class FileSettings : ISettings
    {
        private static readonly object Lock = new object();

        // The file's own form, whatever JsonConvert.DefaultSettings the app sets.
        private static readonly JsonSerializerSettings FileFormat = new JsonSerializerSettings { ContractResolver = new DefaultContractResolver() };

        private static string FilePath => Environment.GetEnvironmentVariable("MOBILEAPP_SETTINGS") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MobileApp", "settings.json");

        private static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath), FileFormat)
            : new Dictionary<string, string>();

        /// <summary>
        /// fileName is ignored here: every key shares the one JSON file at FilePath, where the
        /// plugin keeps separately named preference stores.
        /// </summary>
        public string GetValueOrDefault(string key, string defaultValue, string fileName = null)
        {
            lock (Lock)
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) =>
            bool.Parse(GetValueOrDefault(key, defaultValue.ToString(), fileName));

        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            lock (Lock)
            {
                var values = Load();
                if (value == null) values.Remove(key);
                else values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, FileFormat));
                return true;
            }
        }

        public bool AddOrUpdateValue(string key, bool value, string fileName = null) =>
            AddOrUpdateValue(key, value.ToString(), fileName);
    }
}
