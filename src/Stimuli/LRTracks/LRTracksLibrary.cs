/*
 * Gives single-instance access to a downloadable archive of left/right voice recordings. It maps
 * Speaker and Vowel enum values to folder names, file names, display strings and frequencies. A
 * track is loaded from Stimuli/LRVoice/<speaker>/<vowel>.wav under the archive folder.
 * Availability is judged only by whether the folder path is non-null. Each mapping method logs an
 * error and returns an empty string, or 0 for TranslateVowel, on any value it does not handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Downloadable;
using UnityEngine;

namespace Stimuli.LRTracks
{
    public class LRTracksLibrary : IModuleLibrary
    {
        private static LRTracksLibrary _instance;
        private readonly DownloadableArchive downloadableArchive = new DownloadableArchive
        {
            URL = BASE_ADDRESS + "/LeftRight.zip",
            DisplayName = "LR Stimuli"
        };
        /// <summary>
        /// A const, so the archive initializer above can reference it.
        /// </summary>
        private const string BASE_ADDRESS = "https://content.example/PART/Modules";
        private const float WINDOW_DURATION = 0.02f;

        public static LRTracksLibrary Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LRTracksLibrary();
                }
                return _instance;
            }
        }

        private string LRModuleDirectory
        {
            get
            {
                return downloadableArchive.FolderPath;
            }
        }

        public ModuleInfo[] AvailableModules
        {
            get
            {
                return new[]
                {
                    new ModuleInfo("LR Stimuli", ModuleType.LR)
                };
            }
        }


        public List<IDownloadable> GetDownloadables(ModuleType moduleType)
        {
            List<IDownloadable> downloadables;
            if (moduleType == ModuleType.LR)
            {
                downloadables = new List<IDownloadable>() { downloadableArchive };
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null);
            }
            return downloadables;
        }

        public void PerformMigration()
        {
            // Passes this archive, together with the folder name "LeftRight", to the shared
            // migration helper.
            IModuleLibrary.PerformSingleMigration(downloadableArchive, new[] { "LeftRight" });
        }

        public IBGCStream GetTrack(Speaker voice, Vowel vowel)
        {
            return GetPreparedData(voice, vowel);
        }

        public bool GetLRTracksAvailable()
        {
            return LRModuleDirectory != null;
        }

        private IBGCStream GetPreparedData(Speaker voice, Vowel vowel)
        {
            // For example, Speaker.F1 with Vowel._425Hz loads
            // <folder>/Stimuli/LRVoice/F1/_425.wav. A null folder path makes Path.Combine throw,
            // so GetLRTracksAvailable should be checked first.
            WaveEncoding.LoadRALNOFENStream(
                Path.Combine(LRModuleDirectory, "Stimuli/LRVoice", GetVoiceDirectory(voice),
                    GetVowelFileName(vowel) + ".wav"), out var ralnofenStream);

            return ralnofenStream;
        }

        public string GetVoiceDirectory(Speaker voice)
        {
            switch (voice)
            {
                case Speaker.M1:
                    return "M1";
                case Speaker.M2:
                    return "M2";
                case Speaker.F1:
                    return "F1";
                case Speaker.F2:
                    return "F2";
                default:
                    Debug.LogError($"Unsupported Voice: {voice}");
                    // Path.Combine skips an empty segment, so an unknown voice makes the loader
                    // look directly under LRVoice.
                    return "";
            }
        }

        /// <summary>
        /// File names carry a leading underscore and no unit, unlike the display strings from
        /// GetVowelValueString.
        /// </summary>
        public string GetVowelFileName(Vowel vowel)
        {
            switch (vowel)
            {
                case Vowel._300Hz:
                    return "_300";
                case Vowel._425Hz:
                    return "_425";
                case Vowel._460Hz:
                    return "_460";
                case Vowel._600Hz:
                    return "_600";
                case Vowel._620Hz:
                    return "_620";
                case Vowel._800Hz:
                    return "_800";
                case Vowel._1000Hz:
                    return "_1000";
                case Vowel._1200Hz:
                    return "_1200";
                default:
                    Debug.LogError($"Unsupported Vowel: {vowel}");
                    return "";
            }
        }
        /// <summary>
        /// Returns a display form with the "Hz" suffix, separate from the file names used for
        /// loading.
        /// </summary>
        public string GetVowelValueString(Vowel vowel)
        {
            switch (vowel)
            {
                case Vowel._300Hz:
                    return "300Hz";
                case Vowel._425Hz:
                    return "425Hz";
                case Vowel._460Hz:
                    return "460Hz";
                case Vowel._600Hz:
                    return "600Hz";
                case Vowel._620Hz:
                    return "620Hz";
                case Vowel._800Hz:
                    return "800Hz";
                case Vowel._1000Hz:
                    return "1000Hz";
                case Vowel._1200Hz:
                    return "1200Hz";
                default:
                    Debug.LogError($"Unsupported Frequency: {vowel}");
                    return "";
            }
        }
        /// <summary>
        /// Returns the same strings as GetVoiceDirectory but is kept separate for display use.
        /// </summary>
        public string GetVoiceValueString(Speaker voice)
        {
            switch (voice)
            {
                case Speaker.M1:
                    return "M1";
                case Speaker.M2:
                    return "M2";
                case Speaker.F1:
                    return "F1";
                case Speaker.F2:
                    return "F2";
                default:
                    Debug.LogError($"Unsupported Voice: {voice}");
                    return "";
            }
        }
        /// <summary>
        /// Gives the vowel's value in hertz as a float; 0 signals an unhandled vowel, for example
        /// Vowel._800Hz gives 800f.
        /// </summary>
        public float TranslateVowel(Vowel vowel)
        {
            switch (vowel)
            {
                case Vowel._300Hz:
                    return 300f;
                case Vowel._425Hz:
                    return 425f;
                case Vowel._460Hz:
                    return 460f;
                case Vowel._600Hz:
                    return 600f;
                case Vowel._620Hz:
                    return 620f;
                case Vowel._800Hz:
                    return 800f;
                case Vowel._1000Hz:
                    return 1000f;
                case Vowel._1200Hz:
                    return 1200f;
                default:
                    Debug.LogError($"Unsupported Vowel: {vowel}");
                    return 0f;
            }
        }
    }
}
