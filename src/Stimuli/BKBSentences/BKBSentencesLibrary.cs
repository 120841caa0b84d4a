/*
 * Locates the downloadable BKB module on disk and turns requests for sentence audio or dataset
 * JSON into file reads under its BKB subfolder. A single shared instance, created on the first
 * read of Instance, owns one DownloadableArchive. The download and migration members hand out that
 * same archive, and every path method joins its folder path with the BKB subfolder, so file access
 * depends on that folder path being set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RALNOFEN.Audio;
using Downloadable;
using UnityEngine;

namespace Stimuli.BKBSentences
{
    /// <summary>
    /// Stores paths to the base BKB sentence clips and the data set json files, and loads streams from those paths on-demand.
    /// </summary>
    public class BKBSentencesLibrary : IModuleLibrary
    {
        private static BKBSentencesLibrary _instance;
        public static BKBSentencesLibrary Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BKBSentencesLibrary();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The one archive this library owns; GetDownloadables and PerformMigration both pass this
        /// same object, and every file path is derived from its FolderPath.
        /// </summary>
        private readonly DownloadableArchive downloadableArchive = new()
        {
            URL = "https://gamefiles.example/PART/Modules/BKB.zip",
            DisplayName = "BKB Sentences"
        };
    
        private const string BASE_ADDRESS = "https://gamefiles.example/PART/Modules";
        
        private string BKBModuleDirectory => downloadableArchive.FolderPath;

        /// <summary>
        /// Audio and JSON files sit one level down, in a BKB folder inside the archive folder, e.g.
        /// &lt;folder&gt;/BKB/trialDataset.json.
        /// </summary>
        private string BKBModuleDirectoryPath => Path.Combine(BKBModuleDirectory, "BKB");

        public ModuleInfo[] AvailableModules => new[]
        {
            new ModuleInfo("BKB Sentences", ModuleType.BKB)
        };

        /// <summary>
        /// Only ModuleType.BKB is served; any other type throws ArgumentOutOfRangeException rather
        /// than returning an empty list.
        /// </summary>
        public List<IDownloadable> GetDownloadables(ModuleType moduleType)
        {
            return moduleType switch
            {
                ModuleType.BKB => new List<IDownloadable> { downloadableArchive },
                _ => throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null)
            };
        }
        
        public void PerformMigration()
        {
            IModuleLibrary.PerformSingleMigration(downloadableArchive, "BKB");
        }

        public IBGCStream GetSentenceTrack(int sentenceIndex)
        {
            return GetPreparedData(sentenceIndex);
        }

        public IBGCStream GetSentenceTrack(string path)
        {
            return GetPreparedData(path);
        }

        /// <summary>
        /// Availability is judged only by the archive having a non-null folder path; whether
        /// individual audio or JSON files exist is not checked.
        /// </summary>
        public bool GetBKBSentencesAvailable()
        {
            return BKBModuleDirectory != null;
        }

        private IBGCStream GetPreparedData(int sentenceIndex)
        {
            var stub = "Female/EHF2255/BKB_EHF2255_0101.wav";
            return GetPreparedData(stub);
        }

        private IBGCStream GetPreparedData(string path)
        {
            WaveEncoding.LoadRALNOFENStream(Path.Combine(BKBModuleDirectoryPath, path), out var stream);

            return stream;
        }

        /// <summary>
        /// Never throws to callers: a missing file, or any exception while reading, is logged and
        /// turned into a null return, so every JSON getter below can yield null.
        /// </summary>
        private static string GetJsonString(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    Debug.LogError($"File not found: {path}");
                    return null;
                }
                
                return File.ReadAllText(path);
            }
            catch (Exception e)
            {
                Debug.LogError($"Error reading JSON file: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// Appends .json to the given name, so passing "BKBTutorial" reads the same file as
        /// GetTutorialJson.
        /// </summary>
        public string GetJson(string name)
        {
            return GetJsonString(Path.Combine(BKBModuleDirectoryPath, $"{name}.json"));
        }

        public string GetTrialJson()
        {
            return GetJsonString(Path.Combine(BKBModuleDirectoryPath, "trialDataset.json"));
        }

        public string GetAudioJson()
        {
            return GetJsonString(Path.Combine(BKBModuleDirectoryPath, "audioDataset.json"));
        }

        public string GetWordsJson()
        {
            return GetJsonString(Path.Combine(BKBModuleDirectoryPath, "wordDataset.json"));
        }

        public string GetTutorialJson()
        {
            return GetJsonString(Path.Combine(BKBModuleDirectoryPath, "BKBTutorial.json"));
        }
    }
}
