/*
 * Gives single-instance access to a downloadable archive of word recordings and to JSON files
 * stored inside it. Audio paths are joined under the archive's extracted folder plus a "BUC"
 * subfolder and loaded through WaveEncoding. JSON reads return null when the file is missing or
 * reading throws. Availability depends only on whether the archive's folder path is non-null, so
 * VoiceStimulusBUC checks GetBUCSentencesAvailable before the renderer loads anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Downloadable;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli.BUCWords
{
    public class BUCWordsLibrary : IModuleLibrary
    {
        #region Instance Fields
        /// <summary>
        /// Created on the first read of Instance and reused after that.
        /// </summary>
        private static BUCWordsLibrary _instance;
        private readonly DownloadableArchive downloadableArchive = new DownloadableArchive
        {
            URL = BASE_ADDRESS + "/BUC.zip",
            DisplayName = "BUC Words"
        };
        /// <summary>
        /// This is a const, so the archive initializer above can use it even though it is declared
        /// later.
        /// </summary>
        private const string BASE_ADDRESS = "https://content.example/PART/Modules";

        public static BUCWordsLibrary Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BUCWordsLibrary();
                }
                return _instance;
            }
        }

        private string BUCModuleDirectory
        {
            get
            {
                return downloadableArchive.FolderPath;
            }
        }

        private string BUCModuleDirectoryPath
        {
            get
            {
                // If FolderPath is null, string concatenation yields "/BUC" rather than null, so
                // every path still resolves; check availability first.
                return BUCModuleDirectory + "/BUC";
            }
        }
        #endregion

        #region IModuleLibrary Implementations
        public ModuleInfo[] AvailableModules
        {
            get
            {
                return new[]
                {
                    new ModuleInfo("BUC Words", ModuleType.BUC)
                };
            }
        }

        public List<IDownloadable> GetDownloadables(ModuleType moduleType)
        {
            List<IDownloadable> downloadables;
            if (moduleType == ModuleType.BUC)
            {
                downloadables = new List<IDownloadable>() { downloadableArchive };
            }
            else
            {
                // Any module type other than BUC is rejected.
                throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null);
            }
            return downloadables;
        }


        public IBGCStream GetSentenceTrack(int sentenceIndex)
        {
            return GetPreparedData(sentenceIndex);
        }

        public IBGCStream GetSentenceTrack(string path)
        {
            return GetPreparedData(path);
        }


        public bool GetBUCSentencesAvailable()
        {
            return BUCModuleDirectory != null;
        }

        /// <summary>
        /// The index is not used, so every index loads the same relative file.
        /// </summary>
        private IBGCStream GetPreparedData(int sentenceIndex)
        {
            string path = "BUC-Mx_2014_FiveCategories/shoes_7M.wav";
            return GetPreparedData(path);
        }

        private IBGCStream GetPreparedData(string path)
        {
            var fullPath = Path.Combine(BUCModuleDirectoryPath, path);
            // The return value of the loader is discarded; the result is whatever the out
            // parameter holds.
            WaveEncoding.LoadRALNOFENStream(fullPath, out var ralnofenStream);

            return ralnofenStream; 
        }

        // Method to read the content of a JSON file
        private string GetJsonString(string path)
        {
            // A missing file and any read exception both end in a console message and a null
            // result, so callers must handle null.
            try
            {
                if (!File.Exists(path))
                {
                    Console.WriteLine("File not found: " + path);
                    return null;
                }

                // Read the entire content of the file into a string
                return File.ReadAllText(path);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error reading JSON file: " + ex.Message);
                return null;
            }
        }

        public string GetJson(string name)
        {
            var path = Path.Combine(BUCModuleDirectoryPath, $"{name}.json");
            // Writes the resolved path to the Unity log before reading.
            Debug.Log(path);
            return GetJsonString(path);
        }

        public string GetTrialJson()
        {
            // Fixed file names in the BUC folder; GetAudioJson below works the same way with a
            // different name.
            var path = Path.Combine(BUCModuleDirectoryPath, $"trialDataset.json");
            return GetJsonString(path);
        }

        public string GetAudioJson()
        {
            var path = Path.Combine(BUCModuleDirectoryPath, $"audioDataset.json");
            return GetJsonString(path);
        }
    }
    #endregion
}
