/*
 * Manages the English and Spanish sentence archives, reports which of them are present, and loads
 * one numbered sentence as a processed audio stream. A single lazily created instance is shared.
 * GetSentenceTrack passes through to GetPreparedData. That method picks the folder and the file
 * name by language, loads the wave file, standardizes its RMS level, applies a Hanning window, and
 * finishes with Center using the silence constant.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using static RALNOFEN.Audio.Windowing;
using RALNOFEN.IO;
using UnityEngine;

namespace Stimuli.DichoticSentences
{
    public class DichoticSentencesLibrary : IModuleLibrary
    {
        private const string BASE_ADDRESS = "https://modules.example/PART/Modules";
        /// <summary>
        /// Passed as both arguments to Center in GetPreparedData.
        /// </summary>
        private const int MONO_SILENT_SAMPLES = 1024;
        /// <summary>
        /// Converted to samples with the loaded stream's own rate. For example, 0.02 × 44100 = 882
        /// samples.
        /// </summary>
        private const float WINDOW_DURATION = 0.02f; // 20ms
        private static DichoticSentencesLibrary _instance;

        public static DichoticSentencesLibrary Instance
        {
            get
            {
                if (_instance == null) { _instance = new DichoticSentencesLibrary(); }
                return _instance;
            }
        }
        
        /// <summary>
        /// A new array is built on each read. Its two entries match the two archives that
        /// GetDownloadables returns.
        /// </summary>
        public ModuleInfo[] AvailableModules =>
            new ModuleInfo[]
            {
                new ModuleInfo("Dichotic Sentences English", ModuleType.DichoticSentences_EN),
                new ModuleInfo("Dichotic Sentences Spanish", ModuleType.DichoticSentences_SP)
            };

        private readonly Downloadable.DownloadableArchive downloadableArchiveEnglish = new Downloadable.DownloadableArchive
        {
            URL = $"{BASE_ADDRESS}/DSI.zip",
            DisplayName = "Dichotic Sentences English"
        };

        private readonly Downloadable.DownloadableArchive downloadableArchiveSpanish = new Downloadable.DownloadableArchive
        {
            URL = $"{BASE_ADDRESS}/DSI_SP.zip",
            DisplayName = "Dichotic Sentences Spanish"
        };

        public List<Downloadable.IDownloadable> GetDownloadables(ModuleType moduleType)
        {
            switch (moduleType)
            {
                case ModuleType.DichoticSentences_EN:
                    return new List<Downloadable.IDownloadable> { downloadableArchiveEnglish };
                case ModuleType.DichoticSentences_SP:
                    return new List<Downloadable.IDownloadable> { downloadableArchiveSpanish };
                default:
                    // Only the two dichotic sentence module types are accepted; any other type
                    // throws.
                    throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null);
            }
        }

        public void PerformMigration()
        {
            // --- Migrate DSI English ---
            IModuleLibrary.PerformSingleMigration(downloadableArchiveEnglish, "DSI", "DSI English Audio");

            // --- Migrate DSI Spanish ---
            IModuleLibrary.PerformSingleMigration(downloadableArchiveSpanish, "DSI", "DSI Spanish Audio");
        }

        public IBGCStream GetSentenceTrack(int sentenceIndex, SentenceLanguage language)
        {
            var data = GetPreparedData(sentenceIndex, language);

            return data;
        }

        public bool GetDichoticSentencesAvailable(SentenceLanguage language)
        {
            return language switch
            {
                SentenceLanguage.English => downloadableArchiveEnglish.FolderPath != null,
                SentenceLanguage.Spanish => downloadableArchiveSpanish.FolderPath != null,
                _ => false
            };
        }

        private IBGCStream GetPreparedData(int sentenceIndex, SentenceLanguage language)
        {
            // Every language except Spanish reads from the English folder.
            var directory = language is SentenceLanguage.Spanish
                ? downloadableArchiveSpanish.FolderPath
                : downloadableArchiveEnglish.FolderPath;
            // Sentence indices are zero-based and file numbers are one-based. Index 0 gives
            // "DSI_1.wav" in English and "DSI_SP1.wav" otherwise. There is no underscore before
            // the number in the second pattern, and every non-English language uses it.
            var filename = language is SentenceLanguage.English
                ? $"DSI_{sentenceIndex + 1}.wav"
                : $"DSI_SP{sentenceIndex + 1}.wav";
            WaveEncoding.LoadRALNOFENStream(Path.Combine(directory, filename), out var data);
            // Level is standardized before windowing. The window length comes from
            // data.SamplingRate, so files at different rates all get the same window duration.
            return data.StandardizeRMS(0.0078125).Window(Function.Hanning, (int)(WINDOW_DURATION * data.SamplingRate)).Center(MONO_SILENT_SAMPLES, MONO_SILENT_SAMPLES);
        }

    }
}
