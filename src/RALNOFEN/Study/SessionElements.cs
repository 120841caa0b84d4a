using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LightJson;
using Serialization;
using Stimuli;
using UnityEngine;

namespace RALNOFEN.Study
{
    /// <summary>
    /// The kinds of session element a protocol file names in its "ElementType" key.
    /// </summary>
    public enum SessionElementType
    {
        Battery,
        Lockout,
        EndSession,
        ScriptedEndSession
    }

    /// <summary>
    /// One step of a session (a battery, a lockout, the end of the session). Every element gets an
    /// id when made and is found again by it through SessionElementID.
    /// </summary>
    public abstract class SessionElement
    {
        private static readonly Dictionary<int, SessionElement> elements = new Dictionary<int, SessionElement>();
        private static int nextRuntimeId = -1;

        public int id;

        public abstract string ElementType { get; }

        /// <summary>
        /// Elements made at run time (not read from a protocol) get negative ids, so they never
        /// meet a protocol's own.
        /// </summary>
        protected SessionElement()
        {
            id = nextRuntimeId--;
            elements[id] = this;
        }

        protected SessionElement(int id)
        {
            this.id = id;
            elements[id] = this;
        }

        public static SessionElement Get(int id) => elements.TryGetValue(id, out var element) ? element : null;

        protected abstract void _PopulateJSONObject(JsonObject jsonObject);

        /// <summary>
        /// Runs the element; the task ends when it is done.
        /// </summary>
        public abstract Task ExecuteElement(bool resuming);

        /// <summary>
        /// Builds an element from its protocol JSON: its ElementType key picks the kind.
        /// </summary>
        public static SessionElement FromJson(JsonObject data)
        {
            int elementId = data["Id"].AsInteger;
            string type = data["ElementType"].AsString;
            if (string.IsNullOrEmpty(type) && data.ContainsKey("Battery")) type = nameof(SessionElementType.Battery);

            if (!Enum.TryParse(type, out SessionElementType elementType))
            {
                throw new Exception("Unknown session element type: " + type);
            }

            switch (elementType)
            {
                case SessionElementType.Battery:
                    return new BatterySessionElement(elementId, data["Battery"].AsString);
                case SessionElementType.Lockout:
                    return new LockoutElement(elementId, data);
                case SessionElementType.ScriptedEndSession:
                    return new ScriptedEndSessionElement(elementId, data["Message"].AsString);
                case SessionElementType.EndSession:
                default:
                    return new EndSessionElement(elementId);
            }
        }
    }

    /// <summary>
    /// A reference to a session element by its id.
    /// </summary>
    public struct SessionElementID
    {
        public int id;

        public SessionElementID(int id)
        {
            this.id = id;
        }

        public SessionElement Element => SessionElement.Get(id);
    }

    /// <summary>
    /// A reference to a lockout element by its id.
    /// </summary>
    public struct LockoutElementID
    {
        public int id;

        public LockoutElementID(int id)
        {
            this.id = id;
        }

        public LockoutElement Element => SessionElement.Get(id) as LockoutElement;
    }

    /// <summary>
    /// Runs a stored battery, found by name among the batteries the user may run.
    /// </summary>
    public class BatterySessionElement : SessionElement
    {
        public string batteryName;

        public override string ElementType => nameof(SessionElementType.Battery);

        public BatterySessionElement(int id, string batteryName) : base(id)
        {
            this.batteryName = batteryName;
        }

        protected override void _PopulateJSONObject(JsonObject jsonObject)
        {
            jsonObject.Add("Battery", batteryName);
        }

        public override Task ExecuteElement(bool resuming)
        {
            BatteryInfo battery = BatterySerialization.GetBattery(batteryName);
            if (battery == null)
            {
                Debug.LogError("Session battery not found: " + batteryName);
                return Task.CompletedTask;
            }

            return BatteryManager.RunBattery(battery, UnityEngine.Object.FindObjectOfType<MenuManager>(), null);
        }
    }

    /// <summary>
    /// Marks the end of a session; nothing runs.
    /// </summary>
    public class EndSessionElement : SessionElement
    {
        public override string ElementType => nameof(SessionElementType.EndSession);

        public EndSessionElement(int id) : base(id) { }

        protected override void _PopulateJSONObject(JsonObject jsonObject) { }

        public override Task ExecuteElement(bool resuming) => Task.CompletedTask;
    }

    /// <summary>
    /// Ends the session with a message to the user.
    /// </summary>
    public class ScriptedEndSessionElement : SessionElement
    {
        public string message;

        public override string ElementType => nameof(SessionElementType.ScriptedEndSession);

        public ScriptedEndSessionElement(int id, string message) : base(id)
        {
            this.message = message;
        }

        protected override void _PopulateJSONObject(JsonObject jsonObject)
        {
            jsonObject.Add("Message", message);
        }

        public override Task ExecuteElement(bool resuming)
        {
            if (!string.IsNullOrEmpty(message))
            {
                RALNOFEN.UI.Dialogs.ModalDialog.ShowSimpleModal(RALNOFEN.UI.Dialogs.ModalDialog.Mode.OKOnly, "Session Complete", message);
            }
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Keeps the next session closed for a time after the previous one ended, and/or until a
    /// password is given.
    /// </summary>
    public class LockoutElement : SessionElement
    {
        public double hours;
        public string password;
        public string bypassPassword;
        public string message;

        /// <summary>
        /// When the lockout ends, set by CheckLockout from the time the sequence reached it.
        /// </summary>
        private DateTime? expiration;

        public override string ElementType => nameof(SessionElementType.Lockout);

        public bool IsTimeBased => hours > 0;

        public LockoutElement(int id, JsonObject data) : base(id)
        {
            hours = data.ContainsKey("Hours") ? data["Hours"].AsNumber : 0;
            password = data.ContainsKey("Password") ? data["Password"].AsString : null;
            bypassPassword = data.ContainsKey("BypassPassword") ? data["BypassPassword"].AsString : null;
            message = data.ContainsKey("Message") ? data["Message"].AsString : null;
        }

        protected override void _PopulateJSONObject(JsonObject jsonObject)
        {
            jsonObject.Add("Hours", hours);
            if (password != null) jsonObject.Add("Password", password);
            if (bypassPassword != null) jsonObject.Add("BypassPassword", bypassPassword);
            if (message != null) jsonObject.Add("Message", message);
        }

        /// <summary>
        /// True while the lockout holds: a password lockout always, a timed one until its hours
        /// have passed since the sequence reached it (the last entry of the sequence times).
        /// </summary>
        public bool CheckLockout(DateTime now, IList<DateTime> sequenceTimes)
        {
            if (IsTimeBased)
            {
                DateTime start = sequenceTimes != null && sequenceTimes.Count > 0 ? sequenceTimes[sequenceTimes.Count - 1] : now;
                expiration = start.AddHours(hours);
                if (now >= expiration.Value)
                {
                    return false;
                }
                return true;
            }
            return !string.IsNullOrEmpty(password);
        }

        public string GetPassword() => password;

        public string GetBypassPassword() => bypassPassword;

        public DateTime? GetLockoutExpiration() => IsTimeBased ? expiration : null;

        public string GetLockoutMessage() => string.IsNullOrEmpty(message)
            ? $"The next session is available at {expiration?.ToString("g")}."
            : message;

        public override Task ExecuteElement(bool resuming) => Task.CompletedTask;
    }
}
