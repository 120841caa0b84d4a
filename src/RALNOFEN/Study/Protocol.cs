using System.Collections.Generic;
using System.Linq;
using LightJson;

namespace RALNOFEN.Study
{
    /// <summary>
    /// The status of a user's place in their protocol.
    /// </summary>
    public enum ProtocolStatus
    {
        Uninitialized,
        Success,
        Finished,
        FinishedSubSessions,
        InvalidProtocol,
        SkippedLockout,
        SessionElementLimitExceeded
    }

    public enum SequenceType
    {
        Session,
        Lockout
    }

    /// <summary>
    /// A session: the elements run one after another when the user starts it.
    /// </summary>
    public class Session
    {
        public int id;
        public List<SessionElementID> sessionElements = new List<SessionElementID>();
    }

    /// <summary>
    /// One entry of a protocol's sequence: a session, or the lockouts between two sessions.
    /// </summary>
    public class SequenceElement
    {
        public SequenceType type;
        public Session Session;
        public List<LockoutElementID> Lockouts = new List<LockoutElementID>();
    }

    /// <summary>
    /// A study protocol: the sequence of sessions and lockouts a user goes through. Read from a
    /// protocol file, which holds a set of protocols by key, the sessions they use, and the
    /// elements of those sessions:
    /// { "Protocols": { key: [ {"Session": id}, {"Lockout": [ids]} ] }, "Sessions": [ {"Id", "Elements": [ids]} ], "SessionElements": [ {"Id", "ElementType", ...} ] }
    /// </summary>
    public class Protocol
    {
        public string key;
        public List<SequenceElement> sequences = new List<SequenceElement>();

        public IEnumerable<Session> Sessions => sequences.Where(x => x.type == SequenceType.Session).Select(x => x.Session);

        public int SessionCount => sequences.Count(x => x.type == SequenceType.Session);

        /// <summary>
        /// The protocol of the key in a protocol set file; an empty key takes the first one. Null
        /// when the set has no such key.
        /// </summary>
        public static Protocol FromSet(JsonObject protocolSet, string protocolKey)
        {
            foreach (JsonValue elementData in protocolSet["SessionElements"].AsJsonArray)
            {
                SessionElement.FromJson(elementData.AsJsonObject);
            }

            var sessions = new Dictionary<int, Session>();
            foreach (JsonValue sessionData in protocolSet["Sessions"].AsJsonArray)
            {
                var session = new Session { id = sessionData["Id"].AsInteger };
                foreach (JsonValue elementId in sessionData["Elements"].AsJsonArray)
                {
                    session.sessionElements.Add(new SessionElementID(elementId.AsInteger));
                }
                sessions[session.id] = session;
            }

            JsonObject protocols = protocolSet["Protocols"].AsJsonObject;
            if (protocols == null || protocols.Count == 0) return null;
            if (string.IsNullOrEmpty(protocolKey)) protocolKey = protocols.First().Key;
            if (!protocols.ContainsKey(protocolKey)) return null;

            var protocol = new Protocol { key = protocolKey };
            foreach (JsonValue entry in protocols[protocolKey].AsJsonArray)
            {
                JsonObject entryData = entry.AsJsonObject;
                if (entryData.ContainsKey("Session"))
                {
                    // Each sequence entry has its own Session object, so changing one run of a
                    // session (a dry run) leaves the others as they are.
                    Session shared = sessions[entryData["Session"].AsInteger];
                    protocol.sequences.Add(new SequenceElement
                    {
                        type = SequenceType.Session,
                        Session = new Session { id = shared.id, sessionElements = new List<SessionElementID>(shared.sessionElements) }
                    });
                }
                else
                {
                    protocol.sequences.Add(new SequenceElement
                    {
                        type = SequenceType.Lockout,
                        Lockouts = entryData["Lockout"].AsJsonArray.Select(x => new LockoutElementID(x.AsInteger)).ToList()
                    });
                }
            }
            return protocol;
        }
    }
}
