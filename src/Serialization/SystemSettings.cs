/*
 * Keeps the device-wide settings in memory. They are read lazily from a JSON file in the data
 * folder and written back only when Serialize is called. Every getter, the setter and Serialize
 * first call Load. Load reads the file again whenever the data folder's path differs from the one
 * last read, so changes not yet serialized are dropped when the folder changes. HiddenBatteries
 * hands out the live list, so callers edit it in place and then call Serialize to keep the change.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using RALNOFEN.IO;

namespace Serialization
{
    /// <summary>
    /// Device-wide settings kept in the data folder: the batteries hidden from the lists, and the
    /// version of the standard batteries on this device.
    /// </summary>
    public static class SystemSettings
    {
        private const string FileName = "SystemSettings.json";

        /// <summary>
        /// Together, loaded and loadedFrom record which file the fields now hold; checking the path
        /// as well lets a change of data folder force a fresh read.
        /// </summary>
        private static bool loaded;
        private static readonly List<string> hiddenBatteries = new List<string>();
        private static int standardDataVersion;
        private static string loadedFrom;

        private static string FilePath => DataManagement.PathForDataFile("", FileName);

        public static List<string> HiddenBatteries
        {
            get
            {
                Load();
                return hiddenBatteries;
            }
        }

        public static int StandardDataVersion
        {
            get
            {
                Load();
                return standardDataVersion;
            }
            set
            {
                Load();
                standardDataVersion = value;
            }
        }

        /// <summary>
        /// Reads the file once per data folder; a missing file means the defaults.
        /// </summary>
        private static void Load()
        {
            if (loaded && loadedFrom == FilePath) return;
            loaded = true;
            loadedFrom = FilePath;
            // The list is cleared rather than replaced, so a reference a caller got earlier from
            // HiddenBatteries is the same list that gets refilled.
            hiddenBatteries.Clear();
            standardDataVersion = 0;
            if (!File.Exists(FilePath)) return;

            JsonObject data = LightJson.Serialization.JsonReader.Parse(File.ReadAllText(FilePath)).AsJsonObject;
            if (data == null) return;
            if (data["HiddenBatteries"].IsJsonArray)
            {
                hiddenBatteries.AddRange(data["HiddenBatteries"].AsJsonArray.Select(x => x.AsString));
            }
            standardDataVersion = data["StandardDataVersion"].AsInteger;
        }

        public static void Serialize()
        {
            Load();
            // Load runs first, so fields not yet read are filled from the file before it is
            // overwritten.
            FileWriter.WriteJson(FilePath, () => new JsonObject
            {
                ["HiddenBatteries"] = new JsonArray(hiddenBatteries.Select(x => (JsonValue)x).ToArray()),
                ["StandardDataVersion"] = standardDataVersion
            });
        }
    }
}
