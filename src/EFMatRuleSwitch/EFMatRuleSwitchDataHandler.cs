/*
 * Turns the files of a downloaded archive into in-memory data. Each PNG becomes a texture keyed by
 * its file name, and a JSON file supplies the problemType and sourceData arrays. A caller passes
 * each file to HandleData and then calls Completed, which sets IsReady; readers of the stores
 * should wait for that flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TaskPattern;
using EFMatCongruency;
using LightJson;
using LightJson.Serialization;
using System.Text;
using System.IO;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDataHandler : IEFMatRuleSwitchDataHandler, IEFMatRuleSwitchDataAccessor
    {
        public Dictionary<string, Texture2D> DownloadedImages { get; private set; } = new Dictionary<string, Texture2D>();

        public JsonObject TrialsJson { get; private set; }
        public JsonObject ResourcesJson { get; private set; }
        public JsonObject LabelsJson { get; private set; }
        public JsonArray ProblemTypesJson { get; private set; }
        public JsonArray SourceDatasJson { get; private set; }

        public bool IsReady { get; private set; }

        public void HandleData(string filename, byte[] data)
        {
            // Path.GetExtension keeps the dot and the original case, so names ending in .PNG or
            // .JSON go to the default branch and are only logged, not stored.
            var extension = Path.GetExtension(filename);
            switch (extension)
            {
                case ".png":
                    HandleImage(filename, data);
                    break;
                case ".json":
                    HandleJson(filename, data);
                    break;
                default:
                    Debug.LogError($"Unable to handle file extension \"{extension}\" provided in the zip folder.");
                    break;
            }
        }

        /// <summary>
        /// Each JSON file overwrites both arrays, so when several arrive the last one handled wins.
        /// </summary>
        private void HandleJson(string filename, byte[] data)
        {
            var o = (JsonObject)JsonReader.Parse(Encoding.UTF8.GetString(data));
            var problemTypesJson = (JsonArray)o["problemType"];
            var sourceDatasJson = (JsonArray)o["sourceData"];

            ProblemTypesJson = problemTypesJson;
            SourceDatasJson = sourceDatasJson;
        }

        private void HandleImage(string filename, byte[] data)
        {
			// LoadImage resizes the texture to the decoded image, so the 4x4 starting size does
			// not limit it. Dictionary.Add throws if two files have the same name.
			var texture = new Texture2D(4, 4);
			texture.LoadImage(data);
			DownloadedImages.Add(filename, texture);
        }

        public void Completed()
        {
            IsReady = true;
        }
    }
}
