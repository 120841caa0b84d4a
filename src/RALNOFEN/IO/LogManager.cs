using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LightJson;
using RALNOFEN.IO;
using RALNOFEN.Users;

// Callers reach LogManager, BatteryLog and GeneralPartLog from many namespaces, several of them
// with no RALNOFEN import at all, so these three live in the global namespace.

/// <summary>
/// The logs of the logged-in user, each a JSON file under the data folder:
/// Logs/&lt;LoggingName&gt;/&lt;Category&gt;/&lt;Category&gt;_&lt;date-time&gt;.json. A file holds a
/// "Header", what the part ran with, and the "Data" array of its entries; it is valid JSON after
/// every entry.
/// </summary>
public static partial class LogManager
{
    public const string BatteryLogCategory = "Battery";
    public const string SessionLogCategory = "Session";
    public const string ExceptionLogCategory = "Exceptions";

    private static readonly List<GeneralPartLog> openLogs = new List<GeneralPartLog>();
    private static BatteryLog batteryLog;
    private static GeneralPartLog sessionLog;
    private static GeneralPartLog exceptionLog;

    /// <summary>
    /// The folder of the logged-in user's logs.
    /// </summary>
    public static string UserLogDirectory => LogDirectories.UserPermanentDirectory(LoggingName);

    private static string LoggingName =>
        string.IsNullOrEmpty(PlayerData.LoggingName) ? PlayerData.UserName : PlayerData.LoggingName;

    /// <summary>
    /// Opens a new log of its own file for a part (trials, actions ...), headed by the stage's
    /// settings and the runtime values it ran under.
    /// </summary>
    public static GeneralPartLog CreateGeneralLog(
        string toplevelSubdir,
        JsonObject stageInfo,
        JsonObject scriptContext = null,
        JsonObject additionalHeader = null,
        bool pushLog = true)
    {
        JsonObject header = new JsonObject();
        if (stageInfo != null) header.Add("StageInfo", stageInfo);
        if (scriptContext != null) header.Add("ScriptContext", scriptContext);
        if (additionalHeader != null)
        {
            foreach (KeyValuePair<string, JsonValue> pair in additionalHeader)
            {
                header[pair.Key] = pair.Value;
            }
        }

        return new GeneralPartLog(toplevelSubdir, header, pushLog);
    }

    /// <summary>
    /// The log of the running battery, where task summaries go. Started by StartBatteryLog, or on
    /// first use.
    /// </summary>
    public static BatteryLog GetBatteryLog()
    {
        if (batteryLog == null || batteryLog.IsClosed)
        {
            StartBatteryLog(BatteryLogCategory);
        }

        return batteryLog;
    }

    /// <summary>
    /// Starts the log of a battery run; the log started before is closed.
    /// </summary>
    public static BatteryLog StartBatteryLog(string batteryName, JsonObject batteryInfo = null)
    {
        batteryLog?.CloseFile();
        JsonObject header = new JsonObject { { "BatteryName", batteryName } };
        if (batteryInfo != null) header.Add("BatteryInfo", batteryInfo);
        batteryLog = new BatteryLog(batteryName, header);
        return batteryLog;
    }

    public static void FinishBatteryLog()
    {
        batteryLog?.CloseFile();
        batteryLog = null;
    }

    /// <summary>
    /// An assessment's results as an entry of the battery log.
    /// </summary>
    public static void LogAssessment(string assessmentName, double startTime, JsonArray results, JsonObject scriptContext)
    {
        GetBatteryLog().LogJsonObject(assessmentName, startTime, new JsonObject
        {
            { "Results", results },
            { "Parameters", scriptContext }
        });
    }

    public static void LogSessionAbort(int elementNumber, string reason)
    {
        GetSessionLog().LogJsonObject(new JsonObject
        {
            { "Event", "Abort" },
            { "ElementNumber", elementNumber },
            { "Reason", reason },
            { "Time", NowMilliseconds() }
        });
    }

    public static void LogSessionResume(int elementNumber)
    {
        GetSessionLog().LogJsonObject(new JsonObject
        {
            { "Event", "Resume" },
            { "ElementNumber", elementNumber },
            { "Time", NowMilliseconds() }
        });
    }

    /// <summary>
    /// Writes the exception to the console and to the user's exception log.
    /// </summary>
    public static void LogException(Exception exception, string context = null)
    {
        UnityEngine.Debug.LogError($"{context}: {exception}");

        if (exceptionLog == null || exceptionLog.IsClosed)
        {
            exceptionLog = new GeneralPartLog(ExceptionLogCategory, new JsonObject(), false);
        }

        exceptionLog.LogJsonObject(new JsonObject
        {
            { "Context", context },
            { "Type", exception?.GetType().FullName },
            { "Message", exception?.Message },
            { "StackTrace", exception?.StackTrace },
            { "Time", NowMilliseconds() }
        });
    }

    /// <summary>
    /// Closes every open log, as when another user logs in: later entries go to new files.
    /// </summary>
    public static void ClearAllLogs()
    {
        foreach (GeneralPartLog log in openLogs.ToArray())
        {
            log.CloseFile();
        }

        openLogs.Clear();
        batteryLog = null;
        sessionLog = null;
        exceptionLog = null;
    }

    private static GeneralPartLog GetSessionLog()
    {
        if (sessionLog == null || sessionLog.IsClosed)
        {
            sessionLog = new GeneralPartLog(SessionLogCategory, new JsonObject(), true);
        }

        return sessionLog;
    }

    internal static long NowMilliseconds() => RALNOFEN.Utility.Epoch.Time;

    internal static void Register(GeneralPartLog log) => openLogs.Add(log);

    internal static void Unregister(GeneralPartLog log) => openLogs.Remove(log);

    internal static string NewLogFilePath(string category)
    {
        string safeCategory = FilePath.SanitizeForFilename(category, defaultName: "Log");
        string directory = Path.Combine(UserLogDirectory, safeCategory);
        Directory.CreateDirectory(directory);
        string fileName = $"{safeCategory}_{DateTime.Now:yyyyMMdd_HHmmss_fff}.json";
        return FilePath.NextAvailableFilePath(Path.Combine(directory, fileName));
    }
}

/// <summary>
/// One log file whose "Data" array grows by an entry a call. The file is closed JSON after each
/// write: the closing of the array and object is written again after every new entry.
/// </summary>
public class GeneralPartLog
{
    private const string Footer = "\n]\n}\n";

    private int entryCount;

    public string Category { get; }
    public string FilePath { get; }

    /// <summary>
    /// The log's file name, as summaries refer to it.
    /// </summary>
    public string JsonFilename => Path.GetFileName(FilePath);
    public bool PushLog { get; }
    public bool IsClosed { get; private set; }

    public GeneralPartLog(string category)
        : this(category, new JsonObject(), true)
    {
    }

    public GeneralPartLog(string category, JsonObject header, bool pushLog = true)
    {
        Category = category;
        PushLog = pushLog;
        FilePath = LogManager.NewLogFilePath(category);

        JsonObject fullHeader = new JsonObject
        {
            { "LogType", category },
            { "UserName", PlayerData.UserName },
            { "LoggingName", PlayerData.LoggingName },
            { "Date", DateTime.Now.ToString("o", System.Globalization.CultureInfo.InvariantCulture) },
            { "Time", LogManager.NowMilliseconds() }
        };

        StringBuilder text = new StringBuilder();
        text.Append("{\n\"Header\": ").Append(fullHeader.ToString(false));
        if (header != null)
        {
            foreach (KeyValuePair<string, JsonValue> pair in header)
            {
                text.Append(",\n").Append(new JsonValue(pair.Key).ToString(false)).Append(": ").Append(pair.Value.ToString(false));
            }
        }
        text.Append(",\n\"Data\": [").Append(Footer);

        File.WriteAllText(FilePath, text.ToString(), new UTF8Encoding(false));
        LogManager.Register(this);
    }

    public void LogJsonObject(JsonObject entry)
    {
        byte[] footer = Encoding.UTF8.GetBytes(Footer);
        string prefix = entryCount == 0 ? "\n" : ",\n";
        byte[] bytes = Encoding.UTF8.GetBytes(prefix + (entry ?? new JsonObject()).ToString(false) + Footer);

        using (FileStream stream = new FileStream(FilePath, FileMode.Open, FileAccess.Write))
        {
            stream.Seek(-footer.Length, SeekOrigin.End);
            stream.Write(bytes, 0, bytes.Length);
        }

        entryCount++;
    }

    /// <summary>
    /// Marks the log finished; the file stays as written.
    /// </summary>
    public void CloseFile(bool finalizeLog = true)
    {
        if (IsClosed)
        {
            return;
        }

        IsClosed = true;
        LogManager.Unregister(this);
    }
}

/// <summary>
/// The battery run's log: one entry a finished part, under its name with its start time.
/// </summary>
public class BatteryLog : GeneralPartLog
{
    public BatteryLog(string batteryName, JsonObject header)
        : base(LogManager.BatteryLogCategory, header, true)
    {
        BatteryName = batteryName;
    }

    public string BatteryName { get; }

    public void LogJsonObject(string name, double startTime, JsonObject data)
    {
        LogJsonObject(new JsonObject
        {
            { "Name", name },
            { "StartTime", startTime },
            { "EndTime", LogManager.NowMilliseconds() },
            { "Data", data }
        });
    }
}
