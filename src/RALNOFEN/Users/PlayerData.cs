using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using RALNOFEN.IO;

namespace RALNOFEN.Users
{
    /// <summary>
    /// The users of this device and the one logged in. Values read and written here are the
    /// logged-in user's; with nobody logged in they go to a record that is never saved.
    /// </summary>
    public static class PlayerData
    {
        private static UserData currentUser;
        private static UserData unsavedUser = new UserData("", "");
        private static GlobalData globalData;
        private static string globalDataRoot;

        public static string UserName => currentUser?.UserName ?? "";

        public static string LoggingName => currentUser?.LoggingName ?? "";

        /// <summary>
        /// The device-wide values, loaded from the data folder on first use (again when the data
        /// folder changes).
        /// </summary>
        public static GlobalData GlobalData
        {
            get
            {
                if (globalData == null || globalDataRoot != DataManagement.RootDirectory)
                {
                    globalData = new GlobalData();
                    globalData.Deserialize();
                    globalDataRoot = DataManagement.RootDirectory;
                }

                return globalData;
            }
        }

        private static UserData Data => currentUser ?? unsavedUser;

        public static List<string> GetUserNames() => GetAllUserData().Select(x => x.UserName).ToList();

        /// <summary>
        /// Every stored user, read from its file.
        /// </summary>
        public static IEnumerable<UserData> GetAllUserData()
        {
            List<UserData> users = new List<UserData>();
            foreach (string path in DataManagement.GetDataFiles(UserData.UsersDirectory).Where(x => x.EndsWith(".json")))
            {
                FileReader.ReadJsonFile(path, json =>
                {
                    string name = json["UserName"].AsString;
                    if (string.IsNullOrEmpty(name))
                    {
                        return;
                    }

                    UserData user = new UserData(name, json["LoggingName"].AsString ?? "");
                    user.Deserialize();
                    users.Add(user);
                });
            }

            return users.OrderBy(x => x.UserName, StringComparer.Ordinal).ToList();
        }

        public static bool UserExists(string userName) =>
            !string.IsNullOrEmpty(userName) && new UserData(userName, "").Exists;

        /// <summary>
        /// Creates the user's record. False when the name is empty or already taken.
        /// </summary>
        public static bool AddUser(string userName, string loggingName)
        {
            if (string.IsNullOrWhiteSpace(userName) || UserExists(userName))
            {
                return false;
            }

            return new UserData(userName, loggingName ?? "").Serialize();
        }

        /// <summary>
        /// Deletes the user's record, logging it out first when it is the one logged in.
        /// </summary>
        public static bool DeleteUserData(string userName)
        {
            if (currentUser != null && currentUser.UserName == userName)
            {
                currentUser = null;
            }

            UserData user = new UserData(userName, "");
            if (!user.Exists)
            {
                return false;
            }

            File.Delete(user.FilePath);
            return true;
        }

        /// <summary>
        /// Makes the stored user the current one. The user logged in before is saved first and,
        /// when another user takes its place, onUserChange runs (so logs of one user don't go on
        /// in another's files). False when no such user is stored.
        /// </summary>
        public static bool LogIn(string userName, Action onUserChange = null)
        {
            UserData user = new UserData(userName, "");
            if (string.IsNullOrEmpty(userName) || !user.Deserialize())
            {
                return false;
            }

            bool changed = currentUser == null || currentUser.UserName != userName;
            if (currentUser != null)
            {
                currentUser.Serialize();
            }

            currentUser = user;
            if (changed)
            {
                onUserChange?.Invoke();
            }

            return true;
        }

        /// <summary>
        /// Saves and leaves the current user.
        /// </summary>
        public static void LogOut()
        {
            currentUser?.Serialize();
            currentUser = null;
            unsavedUser = new UserData("", "");
        }

        /// <summary>
        /// Writes the current user's values and the device-wide values to their files.
        /// </summary>
        public static void Save()
        {
            currentUser?.Serialize();
            GlobalData.Serialize();
        }

        public static bool HasKey(string key) => Data.HasKey(key);
        public static bool RemoveKey(string key) => Data.RemoveKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Data.GetInt(key, defaultValue);
        public static void SetInt(string key, int value) => Data.SetInt(key, value);

        public static double GetDouble(string key, double defaultValue = 0.0) => Data.GetDouble(key, defaultValue);
        public static void SetDouble(string key, double value) => Data.SetDouble(key, value);

        public static float GetFloat(string key, float defaultValue = 0f) => Data.GetFloat(key, defaultValue);
        public static void SetFloat(string key, float value) => Data.SetFloat(key, value);

        public static bool GetBool(string key, bool defaultValue = false) => Data.GetBool(key, defaultValue);
        public static void SetBool(string key, bool value) => Data.SetBool(key, value);

        public static string GetString(string key, string defaultValue = "") => Data.GetString(key, defaultValue);
        public static void SetString(string key, string value) => Data.SetString(key, value);

        public static JsonValue GetJsonValue(string key, JsonValue defaultValue = default) => Data.GetJsonValue(key, defaultValue);
        public static void SetJsonValue(string key, JsonValue value) => Data.SetJsonValue(key, value);

        public static JsonArray GetJsonArray(string key, JsonArray defaultValue = null) => Data.GetJsonArray(key, defaultValue);
        public static void SetJsonArray(string key, JsonArray value) => Data.SetJsonArray(key, value);
    }

    /// <summary>
    /// The settings a run is logged under, kept with the logged-in user.
    /// </summary>
    public static class SettingsMenu
    {
        public static int BatteryNumber
        {
            get => PlayerData.GetInt("BatteryNumber", 0);
            set => PlayerData.SetInt("BatteryNumber", value);
        }

        public static int RunNumber
        {
            get => PlayerData.GetInt("RunNumber", 0);
            set => PlayerData.SetInt("RunNumber", value);
        }

        /// <summary>
        /// True for a user given admin access (as the Admin user is).
        /// </summary>
        public static bool HasAdminAccess => PlayerData.GetBool("AdminAccess", false);
    }
}
