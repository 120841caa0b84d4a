/*
 * Publishes one downloadable archive of spoken letters and numbers, split into male and female
 * subfolders, and loads each character's recording as a level-matched audio stream. A request
 * first checks the file path and then builds the path again to load "<character>.wav" through
 * WaveEncoding. It then applies the same RMS standardization, Hamming window and silent padding as
 * the other audio libraries. The library is a lazily created singleton sharing one archive object,
 * and its FolderPath decides availability.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using RALNOFEN.Audio;
using Downloadable;

namespace Stimuli.LetterNumber {
    public class LetterNumberLibrary : IModuleLibrary {
        private static LetterNumberLibrary _instance;
        public static LetterNumberLibrary Instance {
            get {
                if(_instance == null) {
                    _instance = new LetterNumberLibrary();
                }
                return _instance;
            }
        }

        private const string BASE_ADDRESS = "https://downloads.example/PART/Modules";

        private readonly Downloadable.DownloadableArchive downloadableArchive = new Downloadable.DownloadableArchive() {
            URL = $"{BASE_ADDRESS}/LetterNumberAudio.zip",
            DisplayName = "Letter Number Audio",
        };

        /// <summary>
        /// Silent padding passed as both arguments to Center.
        /// </summary>
        private const int MONO_SILENT_SAMPLES = 1024;
        /// <summary>
        /// Seconds of Hamming ramp; at 48000 Hz this becomes 960 samples.
        /// </summary>
        private const float WINDOW_DURATION = 0.02f;
        private const string LetterNumberMaleDirectory = "Male_Audio";
        private const string LetterNumberFemaleDirectory = "Female_Audio";
        /// <summary>
        /// Null until the archive has a folder, which is what GetLetterNumberAudioAvailable tests.
        /// </summary>
        private string LetterNumberModuleDirectory => downloadableArchive.FolderPath;

        public ModuleInfo[] AvailableModules => new ModuleInfo[] {
            new ModuleInfo("Letter Number Audio", ModuleType.LetterNumber),
        };

        public List<IDownloadable> GetDownloadables(ModuleType moduleType) {
            if(moduleType != ModuleType.LetterNumber) throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null);
            return new List<IDownloadable>{ downloadableArchive };
        }

        public void PerformMigration() {
            IModuleLibrary.PerformSingleMigration(downloadableArchive, "LetterNumberAudio");
        }

        /// <summary> Returns the audio as RALNOFENStream object. If unavailable or error, returns null </summary>
        /// <param name="letterNumberIndex"> Value to select from and return</param>
        public IBGCStream GetLetterNumberTrack(char letterNumberIndex, LetterNumberGender audioGender, bool usedAudioGender = false) {
            return GetPreparedData(letterNumberIndex, audioGender, usedAudioGender);
        }

        public bool GetLetterNumberAudioAvailable() {
            return LetterNumberModuleDirectory != null;
        }

        /// <summary>
        /// Returns filepath for the letter/number
        /// </summary>
        private string LetterNumberFilePath(char letterOrNumber, LetterNumberGender audioGender) {
            try {
                switch(audioGender) {
                    case LetterNumberGender.Male: return Directory.EnumerateFiles(Path.Combine(LetterNumberModuleDirectory, LetterNumberMaleDirectory), $"{letterOrNumber}.wav").ToString();
                    case LetterNumberGender.Female: return Directory.EnumerateFiles(Path.Combine(LetterNumberModuleDirectory, LetterNumberFemaleDirectory), $"{letterOrNumber}.wav").ToString();
                    default:
                        // Logs an error and retries the lookup as male.
                        Debug.LogError($"Unknown gender: {audioGender}. Swtiching to male audio.");
                        return LetterNumberFilePath(letterOrNumber, LetterNumberGender.Male);
                }
            } catch { }
            return null;
        }

        private IBGCStream GetPreparedData(char letterNumberIndex, LetterNumberGender audioGender, bool usedAudioGender) {
            // With no module folder, the lookup throws inside LetterNumberFilePath and comes back
            // null, so no load is attempted.
            if(string.IsNullOrEmpty(LetterNumberFilePath(letterNumberIndex, audioGender))) {
                return null;
            }

            // Male selects Male_Audio and any other gender selects Female_Audio, so 'A' spoken by
            // a male voice loads <folder>/Male_Audio/A.wav.
            if(!WaveEncoding.LoadRALNOFENStream(Path.Combine(LetterNumberModuleDirectory, (audioGender == LetterNumberGender.Male) ? LetterNumberMaleDirectory : LetterNumberFemaleDirectory, $"{letterNumberIndex}.wav"), out IBGCStream stream)) {
                return null;
            }
            // Scales to RMS 1/128, applies a 20 ms Hamming window, then pads 1024 silent samples
            // on each side.
            return stream
                .StandardizeRMS(1.0 / 128)
                .Window(Windowing.Function.Hamming, (int)(WINDOW_DURATION * stream.SamplingRate))
                .Center(MONO_SILENT_SAMPLES, MONO_SILENT_SAMPLES);
        }
    }
}
