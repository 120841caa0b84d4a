/*
 * Keeps one user's values in an in-memory JSON object and moves that object to and from a file
 * under the data folder. The file holds the user name, the logging name and the object under
 * "Data". Each getter returns its default when the key is missing or holds another JSON type.
 * Setters change memory only, until Serialize writes the whole record. GlobalData reuses the same
 * storage but points at a fixed file at the data folder's root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LightJson;
using RALNOFEN.IO;

namespace RALNOFEN.Users
{
    /// <summary>
    /// One user's record: its name, the name its logs go under, and the values kept for it,
    /// stored as Users/&lt;UserName&gt;.json under the data folder.
    /// </summary>
    public class UserData
    {
        /// <summary>
        /// Subfolder of the data folder that holds the user records; PlayerData also lists user
        /// files from it.
        /// </summary>
        public const string UsersDirectory = "Users";

        private const string UserNameKey = "UserName";
        private const string LoggingNameKey = "LoggingName";
        private const string DataKey = "Data";

        /// <summary>
        /// Starts empty, so a record that was never loaded, or has no file, reads every default.
        /// Deserialize replaces this object whole rather than merging into it.
        /// </summary>
        protected JsonObject values = new JsonObject();

        public string UserName { get; }
        public string LoggingName { get; set; }

        public UserData(string userName, string loggingName)
        {
            UserName = userName;
            LoggingName = loggingName;
        }

        /// <summary>
        /// Built from the user name on each read, so two UserData objects with the same name point
        /// at the same file. PlayerData relies on this to test existence, load and delete by name
        /// alone.
        /// </summary>
        public virtual string FilePath =>
            DataManagement.PathForDataFile(UsersDirectory, FileNameFor(UserName));

        public static string FileNameFor(string userName) =>
            RALNOFEN.IO.FilePath.SanitizeForFilename(userName, defaultName: "User") + ".json";

        public bool Exists => File.Exists(FilePath);

        /// <summary>
        /// Writes the record to its file.
        /// </summary>
        public bool Serialize()
        {
            // A null logging name is written as "", so every saved record has all three keys.
            return FileWriter.WriteJson(FilePath, () => new JsonObject
            {
                { UserNameKey, UserName },
                { LoggingNameKey, LoggingName ?? "" },
                { DataKey, values }
            });
        }

        /// <summary>
        /// Loads the record from its file. False, with the values untouched, when there is none.
        /// </summary>
        public bool Deserialize()
        {
            // Checked before reading so that a missing file returns false and leaves values and
            // LoggingName as they were.
            if (!File.Exists(FilePath))
            {
                return false;
            }

            return FileReader.ReadJsonFile(FilePath, json =>
            {
                // A missing or empty logging name in the file keeps the one given to the
                // constructor. PlayerData passes "" there, so the file's name wins whenever it has
                // one.
                if (json.ContainsKey(LoggingNameKey) && !string.IsNullOrEmpty(json[LoggingNameKey].AsString))
                {
                    LoggingName = json[LoggingNameKey].AsString;
                }

                // A file whose "Data" is missing or not an object loads empty values instead of
                // null, so the getters can always index the object.
                values = json[DataKey].AsJsonObject ?? new JsonObject();
            });
        }

        public bool HasKey(string key) => values.ContainsKey(key);

        public bool RemoveKey(string key) => values.Remove(key);

        public void Clear() => values.Clear();

        /// <summary>
        /// JSON numbers are held as doubles, and the cast truncates toward zero: a stored 3.9 reads
        /// back as 3.
        /// </summary>
        public int GetInt(string key, int defaultValue = 0) =>
            values.ContainsKey(key) && values[key].IsNumber ? (int)values[key].AsNumber : defaultValue;

        public void SetInt(string key, int value) => values[key] = value;

        public double GetDouble(string key, double defaultValue = 0.0) =>
            values.ContainsKey(key) && values[key].IsNumber ? values[key].AsNumber : defaultValue;

        public void SetDouble(string key, double value) => values[key] = value;

        public float GetFloat(string key, float defaultValue = 0f) =>
            values.ContainsKey(key) && values[key].IsNumber ? (float)values[key].AsNumber : defaultValue;

        public void SetFloat(string key, float value) => values[key] = value;

        public bool GetBool(string key, bool defaultValue = false) =>
            values.ContainsKey(key) && values[key].IsBoolean ? values[key].AsBoolean : defaultValue;

        public void SetBool(string key, bool value) => values[key] = value;

        public string GetString(string key, string defaultValue = "") =>
            values.ContainsKey(key) && values[key].IsString ? values[key].AsString : defaultValue;

        public void SetString(string key, string value) => values[key] = value;

        /// <summary>
        /// Unlike the typed getters, this returns the stored value whatever its JSON type.
        /// </summary>
        public JsonValue GetJsonValue(string key, JsonValue defaultValue = default) =>
            values.ContainsKey(key) ? values[key] : defaultValue;

        public void SetJsonValue(string key, JsonValue value) => values[key] = value;

        public JsonArray GetJsonArray(string key, JsonArray defaultValue = null) =>
            values.ContainsKey(key) && values[key].IsJsonArray ? values[key].AsJsonArray : defaultValue;

        public void SetJsonArray(string key, JsonArray value) => values[key] = value;

        public IEnumerable<string> Keys => values.Keys;
    }

    /// <summary>
    /// The values that hold for every user of this device, kept in GlobalData.json under the data
    /// folder.
    /// </summary>
    public class GlobalData : UserData
    {
        /// <summary>
        /// The name "GlobalData" only labels the record, since FilePath below does not use
        /// UserName.
        /// </summary>
        public GlobalData() : base("GlobalData", "") { }

        /// <summary>
        /// The empty subfolder puts this file at the data folder's root, apart from the Users
        /// folder, so it is never listed as a user.
        /// </summary>
        public override string FilePath => DataManagement.PathForDataFile("", "GlobalData.json");

        /// <summary>
        /// A locked device keeps people inside the study: no quit buttons.
        /// </summary>
        public bool IsLocked
        {
            get => GetBool("IsLocked", false);
            set => SetBool("IsLocked", value);
        }
    }
}
