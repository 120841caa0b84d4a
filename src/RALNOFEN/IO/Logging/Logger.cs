using System;
using System.IO;
using System.Linq;
using LightJson;

namespace RALNOFEN.IO.Logging
{
    /// <summary>
    /// A delimited text log of one kind (Name): a first line of JSON saying who, what and how
    /// the columns read, then one line per PushLine. The file, under the user's log folder
    /// (the staging one when the logs are pushed), is made at the first line.
    /// </summary>
    public abstract class Logger
    {
        private readonly string applicationName;
        private readonly string applicationVersion;
        private readonly string userName;
        private readonly string organization;
        private readonly string study;
        private readonly int batteryNumber;
        private readonly int[] runNumbers;
        private readonly bool pushLogs;
        private readonly string delimiter;

        public abstract string Name { get; }

        public string FilePath { get; private set; }

        protected Logger(
            string applicationName,
            string applicationVersion,
            string userName,
            string organization,
            string study,
            int batteryNumber,
            int[] runNumbers,
            bool pushLogs,
            string delimiter)
        {
            this.applicationName = applicationName;
            this.applicationVersion = applicationVersion;
            this.userName = userName;
            this.organization = organization;
            this.study = study;
            this.batteryNumber = batteryNumber;
            this.runNumbers = runNumbers ?? Array.Empty<int>();
            this.pushLogs = pushLogs;
            this.delimiter = delimiter ?? "|";
        }

        /// <summary>
        /// Which values go in which column, by line kind.
        /// </summary>
        protected abstract JsonObject ConstructColumnMapping();

        /// <summary>
        /// What coded values in the columns stand for.
        /// </summary>
        protected abstract JsonObject ConstructValueMapping();

        /// <summary>
        /// Appends a line of the values joined by the delimiter.
        /// </summary>
        protected void PushLine(params string[] values)
        {
            if (FilePath == null)
            {
                OpenFile();
            }

            File.AppendAllText(FilePath, string.Join(delimiter, values ?? Array.Empty<string>()) + "\n");
        }

        public static string JsonValueToString(JsonValue value) => value.ToString(false);

        private void OpenFile()
        {
            string root = pushLogs
                ? LogDirectories.UserStagingDirectory(userName)
                : LogDirectories.UserPermanentDirectory(userName);
            string name = IO.FilePath.SanitizeForFilename(Name, defaultName: "Log");
            string directory = Path.Combine(root, name);
            Directory.CreateDirectory(directory);
            FilePath = IO.FilePath.NextAvailableFilePath(
                Path.Combine(directory, $"{name}_{DateTime.Now:yyyyMMdd_HHmmss_fff}.txt"));

            JsonObject header = new JsonObject
            {
                { "Application", applicationName },
                { "Version", applicationVersion },
                { "User", userName },
                { "Organization", organization },
                { "Study", study },
                { "BatteryNumber", batteryNumber },
                { "RunNumbers", new JsonArray(runNumbers.Select(x => (JsonValue)x).ToArray()) },
                { "Delimiter", delimiter },
                { "ColumnMapping", ConstructColumnMapping() },
                { "ValueMapping", ConstructValueMapping() }
            };

            File.WriteAllText(FilePath, header.ToString(false) + "\n");
        }
    }
}
