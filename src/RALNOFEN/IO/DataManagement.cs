using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace RALNOFEN.IO
{
    /// <summary>
    /// Paths of the data folder, which is Application.persistentDataPath. The folder is read on
    /// every call, so a changed persistentDataPath takes effect at once.
    /// </summary>
    public static class DataManagement
    {
        public static string RootDirectory => Application.persistentDataPath;

        /// <summary>
        /// The folder dataDirectory under the data folder, created unless create is false.
        /// </summary>
        public static string PathForDataDirectory(string dataDirectory, bool create = true)
        {
            string path = Path.Combine(RootDirectory, dataDirectory ?? "");
            if (create && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// The folder of the nested directories under the data folder, created on the way.
        /// </summary>
        public static string PathForDataSubDirectory(params string[] dataDirectories)
        {
            string path = Path.Combine(new[] { RootDirectory }.Concat(dataDirectories).ToArray());
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// The path of fileName in the folder dataDirectory; the folder is created unless
        /// createDirectory is false. The file itself is not touched.
        /// </summary>
        public static string PathForDataFile(string dataDirectory, string fileName, bool createDirectory = true) =>
            Path.Combine(PathForDataDirectory(dataDirectory, createDirectory), fileName);

        /// <summary>
        /// The files in the folder dataDirectory, none when it does not exist.
        /// </summary>
        public static IEnumerable<string> GetDataFiles(string dataDirectory)
        {
            string path = PathForDataDirectory(dataDirectory, false);
            if (!Directory.Exists(path))
            {
                return Enumerable.Empty<string>();
            }

            return Directory.GetFiles(path).OrderBy(x => x, System.StringComparer.Ordinal).ToArray();
        }
    }

    /// <summary>
    /// Where a user's logs go: the permanent folder keeps them, the staging folder holds those
    /// waiting to be pushed to a server.
    /// </summary>
    public static class LogDirectories
    {
        public const string LogsDirectory = "Logs";
        public const string StagingDirectory = "LogsStaging";

        public static string UserPermanentDirectory(string userLoggingName) =>
            DataManagement.PathForDataSubDirectory(LogsDirectory, FilePath.SanitizeForFilename(userLoggingName, defaultName: "Guest"));

        public static string UserStagingDirectory(string userLoggingName) =>
            DataManagement.PathForDataSubDirectory(StagingDirectory, FilePath.SanitizeForFilename(userLoggingName, defaultName: "Guest"));
    }

    public static class FilePath
    {
        /// <summary>
        /// The path itself when no file is there, else the first free "name (n).ext" beside it.
        /// </summary>
        public static string NextAvailableFilePath(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return filePath;
            }

            string directory = Path.GetDirectoryName(filePath) ?? "";
            string name = Path.GetFileNameWithoutExtension(filePath);
            string extension = Path.GetExtension(filePath);

            int index = 1;
            string candidate;
            do
            {
                candidate = Path.Combine(directory, $"{name} ({index}){extension}");
                index++;
            }
            while (File.Exists(candidate));

            return candidate;
        }

        /// <summary>
        /// The name with every character a file name can't hold replaced, trimmed. An empty
        /// result, or one with nothing before its extension, gives the default name (defaultName,
        /// or defaultValue as the other callers name it).
        /// </summary>
        public static string SanitizeForFilename(
            string fileName,
            char replacement = '_',
            string defaultName = "",
            string defaultValue = null)
        {
            string fallback = defaultValue ?? defaultName ?? "";
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return fallback;
            }

            char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '/', '\\', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            char[] chars = fileName.Select(c => invalid.Contains(c) || char.IsControl(c) ? replacement : c).ToArray();
            string sanitized = new string(chars).Trim();

            // A name with nothing before its extension (".json") counts as empty too.
            if (sanitized.Trim('.').Length == 0 || Path.GetFileNameWithoutExtension(sanitized).Trim().Length == 0)
            {
                return fallback;
            }

            return sanitized;
        }
    }
}
