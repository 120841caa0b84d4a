/*
 * Publishes one downloadable digit-audio archive per language and turns its digit recordings into
 * level-matched audio streams. Archives are built on first request and cached per language, so
 * downloads, migration, availability checks and lookups all share the same archive object and its
 * FolderPath. A digit request finds "Digit_NN.wav" in that folder, loads it through WaveEncoding,
 * standardizes its RMS, applies a Hamming window and pads it with silent samples. Any missing
 * folder, missing file or failed load yields null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using RALNOFEN.Audio;
using Downloadable;

namespace AVDAT {
    public class AVDATLibrary : IModuleLibrary {
        private static AVDATLibrary _instance;
        /// <summary>
        /// Created lazily on first access, so every caller shares one instance and therefore one
        /// archive cache.
        /// </summary>
        public static AVDATLibrary Instance {
            get {
                if(_instance == null) {
                    _instance = new AVDATLibrary();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Keyed by language so that repeated calls hand back the same archive object instead of a
        /// new one with no folder state.
        /// </summary>
        private readonly Dictionary<AVDATLanguage, Downloadable.DownloadableArchive> downloadableArchives = new Dictionary<AVDATLanguage, Downloadable.DownloadableArchive>();

        private const string BASE_ADDRESS = "https://downloads.example/PART/Modules";

        /// <summary>
        /// Passed as both arguments to Center when a clip is padded.
        /// </summary>
        private const int MONO_SILENT_SAMPLES = 1024;
        /// <summary>
        /// Window length in seconds, converted to samples with the stream's rate: at 44100 Hz, 0.02
        /// × 44100 = 882 samples.
        /// </summary>
        private const float WINDOW_DURATION = 0.02f;
        
        /// <summary>
        /// A new array is built on each read.
        /// </summary>
        public ModuleInfo[] AvailableModules => new ModuleInfo[] {
            new ModuleInfo("AVDAT English Audio", ModuleType.AVDAT_EN),
            new ModuleInfo("AVDAT Spanish Audio", ModuleType.AVDAT_SP),
        };

        public List<IDownloadable> GetDownloadables(ModuleType moduleType) {
            // Only the two AVDAT module types are accepted, and any other type throws.
            AVDATLanguage language = moduleType switch {
                ModuleType.AVDAT_EN => AVDATLanguage.English,
                ModuleType.AVDAT_SP => AVDATLanguage.Spanish,
                _ => throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null),
            };
            return new List<IDownloadable>() { GetDownloadableInternal(language) };
        }

        private Downloadable.DownloadableArchive GetDownloadableInternal(AVDATLanguage language) {
            if(!downloadableArchives.TryGetValue(language, out var downloadableArchive)) {
                // English uses the "AVDAT" archive and every other language uses "AVDAT_SP", so
                // Spanish resolves to .../AVDAT_SP.zip.
                string address = language == AVDATLanguage.English ? "AVDAT" : "AVDAT_SP";
                downloadableArchive = new Downloadable.DownloadableArchive() {
                    URL = $"{BASE_ADDRESS}/{address}.zip",
                    DisplayName = $"AVDAT {language} Audio",
                };
                downloadableArchives[language] = downloadableArchive;
            }
            return downloadableArchive;
        }

        /// <summary> Migrates files from persistent data on devices. </summary>
        public void PerformMigration() {
            IModuleLibrary.PerformSingleMigration(GetDownloadableInternal(AVDATLanguage.English), "AVDAT", "EN");
            IModuleLibrary.PerformSingleMigration(GetDownloadableInternal(AVDATLanguage.Spanish), "AVDAT", "SP");
        }

        #region General
        /// <summary>
        /// Probes for digit 1 using AVDATLanguage.MAX, which DigitFilePath routes through its
        /// default branch to the English lookup.
        /// </summary>
        public bool IsDigitsAvailable => DigitFilePath(1, AVDATLanguage.MAX) != null;
        public bool IsAvailable => IsDigitsAvailable;
        #endregion General

        #region Digit Library
        /// <summary> Returns audio corresponding to the given digit value as an IBGCStream object. If unavailable or error, returns null </summary>
        public IBGCStream GetDigitTrack(int digit, AVDATLanguage language) {
            return GetDigitData(digit, language);
        }

        public bool GetAVDATAudioAvailable(AVDATLanguage language) {
            var downloadableArchive = GetDownloadableInternal(language);
            return downloadableArchive != null && downloadableArchive.FolderPath != null;
        }

        /// <summary> Returns filepath for the digit in the global folder. </summary>
        private string DigitFilePath(int digit, AVDATLanguage language) {
            try {
                // If the archive has no folder yet, the path is null and Directory.EnumerateFiles
                // throws ArgumentNullException, which the catch below turns into null.
                string modulesDirectory = GetDownloadableInternal(language)?.FolderPath;
                switch(language) {
                    // The digit is zero-padded to two places, so 7 looks for "Digit_07.wav", and
                    // FirstOrDefault gives null when there is no match.
                    case AVDATLanguage.English: return Directory.EnumerateFiles(modulesDirectory, $"Digit_{digit:D2}.wav").FirstOrDefault();
                    case AVDATLanguage.Spanish: return Directory.EnumerateFiles(modulesDirectory, $"Digit_{digit:D2}.wav").FirstOrDefault();
                    default:
                        Debug.LogError($"Unknown language: {language}. Using English.");
                        return DigitFilePath(digit, AVDATLanguage.English);
                }
            }
            catch { }
            return null;
        }

        private IBGCStream GetDigitData(int digit, AVDATLanguage language) {
            string fileName = DigitFilePath(digit, language);
            if(string.IsNullOrEmpty(fileName)) {
                return null;
            }
            // The path is handed to WaveEncoding, and a failed load also returns null.
            if(!WaveEncoding.LoadRALNOFENStream(fileName, out IBGCStream stream)) {
                return null;
            }
            // Scales to RMS 1/128, then windows with a Hamming ramp, then centers with silent
            // padding on both sides.
            return stream
                .StandardizeRMS(1.0 / 128)
                .Window(Windowing.Function.Hamming, (int)(WINDOW_DURATION * stream.SamplingRate))
                .Center(MONO_SILENT_SAMPLES, MONO_SILENT_SAMPLES);
        }
        #endregion
    }
}
