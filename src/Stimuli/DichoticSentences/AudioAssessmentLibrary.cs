/*
 * Describes one downloadable noise archive for the audio assessment module, reports whether it is
 * present, and loads a fixed wave file into a Unity AudioClip. A single instance is created lazily
 * through Instance and shared from then on. GetDownloadables and PerformMigration both work on the
 * same archive object, and its FolderPath decides availability. GetAudioAssessmentStimuli goes
 * through GetPreparedData to LoadAudio with a fixed relative file name, so the clip is null
 * whenever that file is not found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RALNOFEN.IO;
using UnityEngine;

namespace Stimuli.DichoticSentences
{
    public class AudioAssessmentLibrary : IModuleLibrary
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the first read of Instance creates the
        /// object.
        /// </summary>
        private static AudioAssessmentLibrary _instance;
        private const string BASE_ADDRESS = "https://modules.example/PART/Modules";
        /// <summary>
        /// ImageCount returns this value unchanged; nothing else here reads it.
        /// </summary>
        private const int MAX_STIMULI_INDEX = 9092;

        public static AudioAssessmentLibrary Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AudioAssessmentLibrary();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Null until the archive has a folder; GetStimuliAvailable depends on that null check.
        /// </summary>
        public string AudioAssessmentModuleDirectory => downloadableArchive.FolderPath;
        public ModuleInfo[] AvailableModules
        {
            get
            {
                return new ModuleInfo[1]
                {
                    new ModuleInfo("Audio Assessment Audio", ModuleType.AudioAssessment),
                };
            }
        }

        /// <summary>
        /// The only archive this library hands out. GetDownloadables returns it and
        /// PerformMigration migrates it, so both act on the same object.
        /// </summary>
        private readonly Downloadable.DownloadableArchive downloadableArchive = new Downloadable.DownloadableArchive()
        {
            URL = $"{BASE_ADDRESS}/Noise.zip",
            DisplayName = "Audio Assessment Audio"
        };

        public List<Downloadable.IDownloadable> GetDownloadables(ModuleType moduleType)
        {
            switch (moduleType)
            {
                case ModuleType.AudioAssessment:
                    return new List<Downloadable.IDownloadable> { downloadableArchive };
                default:
                    // Any module type other than AudioAssessment throws rather than returning an
                    // empty list.
                    throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null);
            }
        }

        public void PerformMigration()
        {
            IModuleLibrary.PerformSingleMigration(downloadableArchive, "AudioAssessment");
        }

        public AudioClip GetAudioAssessmentStimuli()
        {
            var data = GetPreparedData();

            return data;
        }

        public bool GetStimuliAvailable()
        {
            return AudioAssessmentModuleDirectory != null;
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
                // The frame count is the interleaved sample count divided by channels. For
                // example, 96000 stereo samples give 48000 frames, which is one second at 48 kHz.
                audioClip = AudioClip.Create(FilePath, samples.Length / channels, channels, 48000, false);
                audioClip.SetData(samples, 0);
            }
            return audioClip;
        }

        public int ImageCount()
        {
            return MAX_STIMULI_INDEX;
        }

        private AudioClip GetPreparedData()
        {
            // The name goes to LoadAudio as is, and File.Exists resolves a relative path against
            // the process working directory.
            string NoisePath = "SSN_babble_s.wav";
            return this.LoadAudio(NoisePath);
        }
    }
}
