/*
 * Stores a user's study place and settings as typed values under fixed string keys, each getter
 * falling back to an empty string, 0 or false when nothing is stored. The properties go through
 * PlayerData, while the Get methods read the same keys from a UserData passed in. The two lockout
 * keys carry the same strings that ProtocolManager writes, and they are parsed with
 * ProtocolManager.ReadDate, so both classes must agree on the key names and on the tick-count
 * format.
 */
using System;
using RALNOFEN.Users;

namespace Study
{
    /// <summary>
    /// The study settings of a user: which protocol they follow, how far they are, where their
    /// logs go. The properties read and write the logged-in user; the Get methods read a given
    /// user's stored data.
    /// </summary>
    public static class RALNOFENScience
    {
        /// <summary>
        /// Each constant is the storage key itself: renaming one makes values saved under the old
        /// name unreadable, and the getters then return their defaults.
        /// </summary>
        private static class Keys
        {
            public const string ProtocolSet = "ProtocolSet";
            public const string ProtocolKey = "ProtocolKey";
            public const string SessionNumber = "SessionNumber";
            public const string SessionCount = "SessionCount";
            public const string PushLogs = "PushLogs";
            public const string Organization = "Organization";
            public const string Study = "Study";
            public const string ServerCode = "ServerCode";
            public const string HasUserBatteries = "HasUserBatteries";
            public const string ConditionFileName = "ConditionFileName";
            public const string ProtocolFileName = "ProtocolFileName";
            public const string AllDownloaded = "AllDownloaded";
            /// <summary>
            /// These two strings match ProtocolManager's own keys, which is how
            /// GetLockoutExpiration and GetLockoutHasBypassPassword see the lockout state it
            /// stores; both lists must stay in step.
            /// </summary>
            public const string LockoutExpiration = "LockoutExpiration";
            public const string LockoutHasBypassPassword = "LockoutHasBypassPassword";
        }

        public static string ProtocolSet
        {
            get => PlayerData.GetString(Keys.ProtocolSet, "");
            set => PlayerData.SetString(Keys.ProtocolSet, value);
        }

        public static string ProtocolKey
        {
            get => PlayerData.GetString(Keys.ProtocolKey, "");
            set => PlayerData.SetString(Keys.ProtocolKey, value);
        }

        /// <summary>
        /// Sessions completed, which is also the number (from 0) of the next session.
        /// </summary>
        public static int SessionNumber
        {
            // ProtocolManager.ExecuteNextElement adds one here when a session's last element ends,
            // and ProtocolManager.SessionNumber's setter writes here and then moves the sequence
            // index.
            get => PlayerData.GetInt(Keys.SessionNumber, 0);
            set => PlayerData.SetInt(Keys.SessionNumber, value);
        }

        public static int SessionCount
        {
            get => PlayerData.GetInt(Keys.SessionCount, 0);
            set => PlayerData.SetInt(Keys.SessionCount, value);
        }

        public static bool PushLogs
        {
            get => PlayerData.GetBool(Keys.PushLogs, false);
            set => PlayerData.SetBool(Keys.PushLogs, value);
        }

        public static string Organization
        {
            get => PlayerData.GetString(Keys.Organization, "");
            set => PlayerData.SetString(Keys.Organization, value);
        }

        public static string Study
        {
            get => PlayerData.GetString(Keys.Study, "");
            set => PlayerData.SetString(Keys.Study, value);
        }

        public static string ServerCode
        {
            get => PlayerData.GetString(Keys.ServerCode, "");
            set => PlayerData.SetString(Keys.ServerCode, value);
        }

        public static bool HasUserBatteries
        {
            get => PlayerData.GetBool(Keys.HasUserBatteries, false);
            set => PlayerData.SetBool(Keys.HasUserBatteries, value);
        }

        public static string ConditionFileName
        {
            get => PlayerData.GetString(Keys.ConditionFileName, "");
            set => PlayerData.SetString(Keys.ConditionFileName, value);
        }

        public static string ProtocolFileName
        {
            get => PlayerData.GetString(Keys.ProtocolFileName, "");
            set => PlayerData.SetString(Keys.ProtocolFileName, value);
        }

        public static bool AllDownloaded
        {
            get => PlayerData.GetBool(Keys.AllDownloaded, false);
            set => PlayerData.SetBool(Keys.AllDownloaded, value);
        }

        public static string GetStudyName(UserData userData) => userData.GetString(Keys.Study, "");

        public static int GetSessionNumber(UserData userData) => userData.GetInt(Keys.SessionNumber, 0);

        public static int GetSessionCount(UserData userData) => userData.GetInt(Keys.SessionCount, 0);

        /// <summary>
        /// With nothing stored, both sides default to 0, so 0 &gt;= 0 makes such a user count as
        /// finished; for example, SessionNumber 3 with SessionCount 3 is finished, and 2 of 3 is
        /// not.
        /// </summary>
        public static bool GetStudyFinished(UserData userData) => GetSessionNumber(userData) >= GetSessionCount(userData);

        /// <summary>
        /// The value is a tick count stored as text; ReadDate turns a missing or unparsable one
        /// into DateTime.MinValue, which GetLockoutRelease then treats as already passed.
        /// </summary>
        public static DateTime GetLockoutExpiration(UserData userData) =>
            RALNOFEN.Study.ProtocolManager.ReadDate(userData.GetString(Keys.LockoutExpiration, ""));

        /// <summary>
        /// When the user may start again: their lockout's end, or now when it has passed.
        /// </summary>
        public static DateTime GetLockoutRelease(UserData userData)
        {
            DateTime expiration = GetLockoutExpiration(userData);
            // Example: an expiration of 10:00 checked at 09:30 returns 10:00, while MinValue or
            // 08:00 returns the current time.
            return expiration > DateTime.Now ? expiration : DateTime.Now;
        }

        /// <summary>
        /// Reads the flag that ProtocolManager.UpdateLockoutState sets when an active lockout has a
        /// bypass password; AdvanceSequence clears it again.
        /// </summary>
        public static bool GetLockoutHasBypassPassword(UserData userData) => userData.GetBool(Keys.LockoutHasBypassPassword, false);
    }
}
