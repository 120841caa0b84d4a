using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LightJson;
using RALNOFEN.IO;
using RALNOFEN.Users;
using UnityEngine;

namespace RALNOFEN.Study
{
    /// <summary>
    /// Keeps the logged-in user's place in their protocol (sequence index, element number, session
    /// number, lockout times) in their user data, and runs the next session's elements.
    /// </summary>
    public static class ProtocolManager
    {
        private const string ProtocolDirectory = "Protocols";

        private static class Keys
        {
            public const string SequenceIndex = "SequenceIndex";
            public const string ElementNumber = "ElementNumber";
            public const string SessionInProgress = "SessionInProgress";
            public const string WasForceCloseInterrupted = "WasForceCloseInterrupted";
            public const string LockoutExpiration = "LockoutExpiration";
            public const string LockoutHasBypassPassword = "LockoutHasBypassPassword";
            public const string SequenceTimes = "SequenceTimes";
        }

        public static Protocol currentProtocol;

        /// <summary>
        /// The session at the current sequence index, or the last one before it.
        /// </summary>
        public static Session currentSession;

        /// <summary>
        /// The lockouts at the current sequence index; null when it is a session.
        /// </summary>
        public static List<LockoutElementID> currentLockout;

        /// <summary>
        /// The index in the current session of the element to run (or that runs) next; -1 when no
        /// session is under way.
        /// </summary>
        public static int nextSessionElementIndex = -1;

        public static int SequenceIndex
        {
            get => PlayerData.GetInt(Keys.SequenceIndex, 0);
            set => PlayerData.SetInt(Keys.SequenceIndex, value);
        }

        public static int ElementNumber
        {
            get => PlayerData.GetInt(Keys.ElementNumber, 0);
            set => PlayerData.SetInt(Keys.ElementNumber, value);
        }

        /// <summary>
        /// Setting it moves the sequence to that session (counted from 0).
        /// </summary>
        public static int SessionNumber
        {
            get => global::Study.RALNOFENScience.SessionNumber;
            set
            {
                global::Study.RALNOFENScience.SessionNumber = value;
                if (currentProtocol != null)
                {
                    SequenceIndex = GetSequenceIndexForSession(value);
                }
            }
        }

        public static bool SessionInProgress
        {
            get => PlayerData.GetBool(Keys.SessionInProgress, false);
            set => PlayerData.SetBool(Keys.SessionInProgress, value);
        }

        public static bool WasForceCloseInterrupted
        {
            get => PlayerData.GetBool(Keys.WasForceCloseInterrupted, false);
            set => PlayerData.SetBool(Keys.WasForceCloseInterrupted, value);
        }

        public static DateTime LockoutExpiration
        {
            get => ReadDate(PlayerData.GetString(Keys.LockoutExpiration, ""));
            set => PlayerData.SetString(Keys.LockoutExpiration, value.Ticks.ToString());
        }

        /// <summary>
        /// When the sequence reached each of its entries, in order.
        /// </summary>
        public static List<DateTime> SequenceTimes
        {
            get
            {
                if (!PlayerData.HasKey(Keys.SequenceTimes)) return new List<DateTime>();
                return PlayerData.GetJsonValue(Keys.SequenceTimes).AsJsonArray
                    .Select(x => ReadDate(x.AsString)).ToList();
            }
            set => PlayerData.SetJsonValue(Keys.SequenceTimes, new JsonArray(value.Select(x => (JsonValue)x.Ticks.ToString()).ToArray()));
        }

        internal static DateTime ReadDate(string ticks) =>
            long.TryParse(ticks, out long value) ? new DateTime(value) : DateTime.MinValue;

        /// <summary>
        /// Loads the protocol of the key from the protocol set file, at the user's saved place.
        /// </summary>
        public static ProtocolStatus PrepareProtocol(string protocolSet, string protocolKey)
        {
            return TryUpdateProtocol(protocolSet, protocolKey, SequenceIndex, ElementNumber);
        }

        public static ProtocolStatus TryUpdateProtocol(string protocolSet, string protocolKey, int sequenceIndex, int elementNumber)
        {
            currentProtocol = null;
            currentSession = null;
            currentLockout = null;

            string path = DataManagement.PathForDataFile(ProtocolDirectory, protocolSet + ".json");
            if (string.IsNullOrEmpty(protocolSet) || !File.Exists(path))
            {
                return ProtocolStatus.Uninitialized;
            }

            JsonObject protocolSetData;
            try
            {
                protocolSetData = LightJson.Serialization.JsonReader.Parse(File.ReadAllText(path)).AsJsonObject;
            }
            catch (Exception e)
            {
                Debug.LogError($"Protocol set {protocolSet} unreadable: {e.Message}");
                return ProtocolStatus.Uninitialized;
            }

            currentProtocol = Protocol.FromSet(protocolSetData, protocolKey);
            if (currentProtocol == null)
            {
                return ProtocolStatus.InvalidProtocol;
            }

            SequenceIndex = sequenceIndex;
            ElementNumber = elementNumber;
            return CheckSequenceStatus();
        }

        /// <summary>
        /// Points currentSession/currentLockout at the current sequence index and says what is
        /// there.
        /// </summary>
        public static ProtocolStatus CheckSequenceStatus()
        {
            if (currentProtocol == null) return ProtocolStatus.Uninitialized;

            int index = SequenceIndex;
            currentLockout = null;
            if (index >= currentProtocol.sequences.Count)
            {
                return ProtocolStatus.Finished;
            }

            SequenceElement sequence = currentProtocol.sequences[index];
            if (sequence.type == SequenceType.Lockout)
            {
                currentLockout = sequence.Lockouts;
                currentSession = currentProtocol.sequences.Skip(index).FirstOrDefault(x => x.type == SequenceType.Session)?.Session;
                if (!UpdateLockoutState())
                {
                    // Every lockout here is over (or has nothing to hold): it is passed.
                    AdvanceSequence(false);
                    return CheckSequenceStatus();
                }
                return ProtocolStatus.SkippedLockout;
            }

            currentSession = sequence.Session;
            if (ElementNumber >= currentSession.sessionElements.Count)
            {
                return ProtocolStatus.SessionElementLimitExceeded;
            }
            nextSessionElementIndex = SessionInProgress ? ElementNumber : -1;
            return ProtocolStatus.Success;
        }

        /// <summary>
        /// Stores when the current lockouts end and whether one has a bypass password, for the
        /// user list. False when none of them holds any more.
        /// </summary>
        private static bool UpdateLockoutState()
        {
            DateTime now = DateTime.Now;
            List<DateTime> times = SequenceTimes;
            DateTime latest = DateTime.MinValue;
            bool bypass = false;
            bool anyActive = false;
            foreach (var lockout in currentLockout.Select(x => x.Element).Where(x => x != null))
            {
                if (!lockout.CheckLockout(now, times)) continue;
                anyActive = true;
                bypass |= !string.IsNullOrEmpty(lockout.GetBypassPassword());
                DateTime? expiration = lockout.GetLockoutExpiration();
                if (expiration.HasValue && expiration.Value > latest) latest = expiration.Value;
            }
            LockoutExpiration = latest;
            PlayerData.SetBool(Keys.LockoutHasBypassPassword, bypass);
            return anyActive;
        }

        /// <summary>
        /// Steps over the current lockout. False when the current entry is not a lockout.
        /// </summary>
        public static bool SkipCurrentLockout()
        {
            if (currentProtocol == null || currentLockout == null) return false;
            AdvanceSequence(true);
            return true;
        }

        /// <summary>
        /// Moves to the next sequence entry, recording when (recordTime), and points at it.
        /// </summary>
        public static void AdvanceSequence(bool recordTime)
        {
            SequenceIndex += 1;
            if (recordTime)
            {
                var times = SequenceTimes;
                times.Add(DateTime.Now);
                SequenceTimes = times;
            }
            LockoutExpiration = DateTime.MinValue;
            PlayerData.SetBool(Keys.LockoutHasBypassPassword, false);
            CheckSequenceStatus();
        }

        /// <summary>
        /// The sequence index of the session with this number (counted from 0), or the end of the
        /// sequence when there are fewer sessions.
        /// </summary>
        public static int GetSequenceIndexForSession(int sessionNumber)
        {
            if (currentProtocol == null) return 0;
            int count = 0;
            for (int i = 0; i < currentProtocol.sequences.Count; i++)
            {
                if (currentProtocol.sequences[i].type != SequenceType.Session) continue;
                if (count == sessionNumber) return i;
                count++;
            }
            return currentProtocol.sequences.Count;
        }

        public static void SetSession(int sessionNumber, int elementNumber)
        {
            if (currentProtocol == null) return;
            SequenceIndex = GetSequenceIndexForSession(sessionNumber);
            ElementNumber = elementNumber;
            CheckSequenceStatus();
        }

        /// <summary>
        /// Runs the current session's elements from the saved element number. A battery the user
        /// quits leaves the session in progress at that element; the end of the last element ends
        /// the session and moves the sequence on.
        /// </summary>
        public static async Task<ProtocolStatus> ExecuteNextElement(bool resuming)
        {
            ProtocolStatus status = CheckSequenceStatus();
            if (status != ProtocolStatus.Success)
            {
                return status;
            }

            Session session = currentSession;
            SessionInProgress = true;
            PlayerData.Save();

            while (ElementNumber < session.sessionElements.Count)
            {
                nextSessionElementIndex = ElementNumber;
                SessionElement element = session.sessionElements[ElementNumber].Element;
                if (element != null)
                {
                    await element.ExecuteElement(resuming);
                    if (element is BatterySessionElement && !BatteryManager.LastRunCompleted)
                    {
                        PlayerData.Save();
                        RefreshMenu();
                        return ProtocolStatus.Success;
                    }
                }
                resuming = false;
                ElementNumber += 1;
                PlayerData.Save();
            }

            // The session is done.
            SessionInProgress = false;
            ElementNumber = 0;
            nextSessionElementIndex = -1;
            global::Study.RALNOFENScience.SessionNumber += 1;
            AdvanceSequence(true);
            PlayerData.Save();
            RefreshMenu();

            return ProtocolStatus.Success;
        }

        private static void RefreshMenu()
        {
            var menuManager = UnityEngine.Object.FindObjectOfType<MenuManager>();
            if (menuManager != null) menuManager.ShowUserMenu();
        }

        /// <summary>
        /// Forgets the loaded protocol (between users).
        /// </summary>
        public static void HardClearAll()
        {
            currentProtocol = null;
            currentSession = null;
            currentLockout = null;
            nextSessionElementIndex = -1;
        }

        /// <summary>
        /// Deletes the user's own protocol file.
        /// </summary>
        public static void DeleteProtocol(string protocolSet)
        {
            string path = DataManagement.PathForDataFile(ProtocolDirectory, protocolSet + ".json");
            if (File.Exists(path)) File.Delete(path);
        }
    }
}
