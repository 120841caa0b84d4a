/*
 * Describes one downloadable narratives archive, reports whether it is present, and loads a fixed
 * wave file into a Unity AudioClip. A single instance is created lazily through Instance.
 * GetDownloadables and PerformMigration share the same archive object, whose FolderPath decides
 * availability. GetNarrativesStimuli goes through GetPreparedData to LoadAudio with a fixed
 * relative path, so the result is null whenever that file is not found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RALNOFEN.IO;
using UnityEngine;

namespace Stimuli.DichoticSentences
{
    public class NarrativesLibrary : IModuleLibrary
    {
        /// <summary>
        /// Backing field for Instance; it is created on the first read and reused afterwards.
        /// </summary>
        private static NarrativesLibrary _instance;
        private const string BASE_ADDRESS = "https://modules.example/PART/Modules";

        public static NarrativesLibrary Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NarrativesLibrary();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Null until the archive has a folder, which is all GetStimuliAvailable checks.
        /// </summary>
        public string NarrativesModuleDirectory => downloadableArchive.FolderPath;
        public ModuleInfo[] AvailableModules
        {
            get
            {
                return new ModuleInfo[1]
                {
                    new ModuleInfo("Narratives Audio", ModuleType.Narratives),
                };
            }
        }

        /// <summary>
        /// The single archive returned by GetDownloadables and migrated under the name
        /// "Narratives".
        /// </summary>
        private readonly Downloadable.DownloadableArchive downloadableArchive = new Downloadable.DownloadableArchive()
        {
            URL = $"{BASE_ADDRESS}/Narratives.zip",
            DisplayName = "Narratives Audio"
        };

        public List<Downloadable.IDownloadable> GetDownloadables(ModuleType moduleType)
        {
            switch (moduleType)
            {
                case ModuleType.Narratives:
                    return new List<Downloadable.IDownloadable> { downloadableArchive };
                default:
                    // Any module type other than Narratives throws.
                    throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null);
            }
        }

        public void PerformMigration()
        {
            IModuleLibrary.PerformSingleMigration(downloadableArchive, "Narratives");
        }

        public AudioClip GetNarrativesStimuli()
        {
            var data = GetPreparedData();

            return data;
        }

        public bool GetStimuliAvailable()
        {
            return NarrativesModuleDirectory != null;
        }

        /// <summary>
        /// Returns null when the file does not exist. Otherwise it builds a 48 kHz clip, with the
        /// file's channel count, from the samples of the wave file. The file's own rate is not used.
        /// </summary>
        public AudioClip LoadAudio(string FilePath)
        {
            var audioClip = (AudioClip) null;
            if (File.Exists(FilePath))
            {
                RALNOFEN.Audio.WaveEncoding.LoadFile(FilePath, out int channels, out float[] samples);
                // Frames are samples divided by channels. For example, 48000 mono samples give
                // 48000 frames, which is one second at 48 kHz.
                audioClip = AudioClip.Create(FilePath, samples.Length / channels, channels, 48000, false);
                audioClip.SetData(samples, 0);
            }
            return audioClip;
        }

        private AudioClip GetPreparedData()
        {
            // A relative path passed to LoadAudio as is; File.Exists resolves it against the
            // process working directory.
            string NoisePath = "0degrees/Female/Narrative_EHF2251.wav";
            return this.LoadAudio(NoisePath); 
        }
    }
}
