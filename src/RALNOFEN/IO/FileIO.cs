using System;
using System.IO;
using LightJson;
using LightJson.Serialization;
using UnityEngine;

namespace RALNOFEN.IO
{
    public static class FileWriter
    {
        /// <summary>
        /// Writes the JSON that createJson gives to filePath, making its folder. False, with the
        /// error logged, when the file can't be written.
        /// </summary>
        public static bool WriteJson(string filePath, Func<JsonObject> createJson, bool pretty = true)
        {
            try
            {
                string directory = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                JsonObject json = createJson();
                File.WriteAllText(filePath, json.ToString(pretty));
                return true;
            }
            catch (IOException e)
            {
                UnityEngine.Debug.LogError($"Failed to write {filePath}: {e.Message}");
            }
            catch (UnauthorizedAccessException e)
            {
                UnityEngine.Debug.LogError($"Failed to write {filePath}: {e.Message}");
            }

            return false;
        }
    }

    public static class FileReader
    {
        /// <summary>
        /// Reads the JSON object in filePath and hands it to onLoad. A missing file calls
        /// fileNotFound, an unreadable one fileParsingFailed (or logs when they are null), and
        /// both return false. Exceptions from onLoad reach the caller.
        /// </summary>
        public static bool ReadJsonFile(
            string filePath,
            Action<JsonObject> onLoad,
            Action fileNotFound = null,
            Action fileParsingFailed = null)
        {
            if (!File.Exists(filePath))
            {
                if (fileNotFound != null) fileNotFound();
                else UnityEngine.Debug.LogError($"File not found: {filePath}");
                return false;
            }

            JsonObject json;
            try
            {
                json = JsonReader.Parse(File.ReadAllText(filePath)).AsJsonObject;
            }
            catch (Exception e) when (e is JsonParseException || e is IOException || e is UnauthorizedAccessException)
            {
                json = null;
                UnityEngine.Debug.LogError($"Failed to read {filePath}: {e.Message}");
            }

            if (json == null)
            {
                fileParsingFailed?.Invoke();
                return false;
            }

            onLoad?.Invoke(json);
            return true;
        }
    }
}
