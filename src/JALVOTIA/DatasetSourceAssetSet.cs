/*
 * Supplies task JSON text by key, preferring copies saved on the device over the bundled text
 * assets. GetJsonText picks the asset and the file name. JsonFile then looks in
 * persistentDataPath/TaskJsons/<taskDataDirectory>, first for a custom file and then for the keyed
 * file. Only when neither exists does it write the asset's text there and return it. After that
 * first write, later calls read the saved file, so edits made on disk take precedence over the
 * asset.
 */
using RALNOFEN.IO;
using System;
using System.IO;
using UnityEngine;

namespace JALVOTIA
{
    [CreateAssetMenu(fileName = "DatasetSourceAsset", menuName = "Assessment Assets/MURI/DatasetSource Asset Set", order = 1)]
    public class DatasetSourceAssetSet : ScriptableObject
    {


        [Serializable]
        public class KeyedTextAssets : KDictionary<string, TextAsset>
        {
        }
        public string key;


        [KDictionary.SplitAttribute(30 , 70)]
        public KeyedTextAssets textAssets;


        /// <summary>
        /// Subfolder under TaskJsons; with the default value, files live in
        /// persistentDataPath/TaskJsons/task.
        /// </summary>
        public string taskDataDirectory = "task";
        
        protected string DataDirectoryBase => "TaskJsons";

        public TextAsset GetTextAsset(string key) {
            Debug.Log($"the key es {key}");
            return textAssets[key];
        }

        /// <summary>
        /// With an empty key, jsonOverride serves as both the asset key and the file name: for key
        /// null and override "stroop", the text comes from stroop.json, and textAssets["stroop"] is
        /// its source.
        /// </summary>
        public string GetJsonText(string key,string jsonOverride) {
            if(!string.IsNullOrEmpty(key))
                return JsonFile(textAssets[key], key + ".json",jsonOverride);

            return JsonFile(textAssets[jsonOverride], jsonOverride+ ".json", jsonOverride);
        }

        /// <summary>
        /// The keyed asset, or the saved copy of it, with no custom file.
        /// </summary>
        public string GetJsonText(string key) => GetJsonText(key, null);

        public string JsonFile(TextAsset asset, string jsonFileName, string customJson)
        {
            var partjDirectory = Path.Combine(DataDirectoryBase, taskDataDirectory);
            var dataPath = Path.Combine(Application.persistentDataPath, partjDirectory);
            if (!string.IsNullOrEmpty(customJson)) {
                var customJsonFilechecked = customJson;
                // A name such as "level2" becomes "level2.json"; a name that already contains
                // ".json", in any letter case, is kept as it is.
                if (!customJson.Contains(".json", StringComparison.OrdinalIgnoreCase))
                {
                    customJsonFilechecked = customJson + ".json";
                }

                string customFilePath = DataManagement.PathForDataFile(dataPath, customJsonFilechecked, true);
                if (File.Exists(customFilePath))
                {
                    return LoadJsonFile(customFilePath);
                }
            }

            string filePath = DataManagement.PathForDataFile(dataPath, jsonFileName, true);
            if (File.Exists(filePath))
            {
                return LoadJsonFile(filePath);
            }

            return CreateJsonFile(filePath, asset.text);
        }

        protected string CreateJsonFile(string filePath, string json)
        {
            File.WriteAllText(filePath, json);
            return json;
        }

        protected string LoadJsonFile(string filePath) {
            return File.ReadAllText(filePath);
        }
    }
}
