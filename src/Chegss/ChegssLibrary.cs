/*
 * Singleton that offers the Chegss stimulus archive as a downloadable module and loads its
 * contents from disk. GetDownloadables hands the archive to the download system. Once the archive
 * is downloaded, its FolderPath roots every path, and each stimulus set's Images and Audio folders
 * are read into Sprite and AudioClip arrays. Files load in natural numeric order into fixed-size
 * arrays whose unused slots stay null.
 */
using RALNOFEN.Audio;
using Downloadable;
using JALVOTIA.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TaskPattern;
using UnityEngine;

namespace Chegss
{
    public class ChegssLibrary : IModuleLibrary
    {
        private static ChegssLibrary _instance;
        private readonly DownloadableArchive downloadableArchive = new()
        {
            URL = "https://gamefiles.example/PART/Images/ChegssTaskStimuli.zip",
            DisplayName = "Chegss Assets",
        };
        private const string BASE_ADDRESS = "https://gamefiles.example/PART/Images";

        /// <summary>
        /// This is the array capacity per folder. A folder holding more files than this overruns
        /// the array and throws IndexOutOfRangeException.
        /// </summary>
        private const int MAX_STIMULI_INDEX = 100;

        private const string ChegssDataDirectory = "ChegssTaskStimuli";

        public static ChegssLibrary Instance
        {
            get
            {
                _instance ??= new ChegssLibrary();
                return _instance;
            }
        }
        public ModuleInfo[] AvailableModules => new ModuleInfo[]
        {
            new ModuleInfo("Chegss Assets", ModuleType.Chegss)
        };

        public List<IDownloadable> GetDownloadables(ModuleType moduleType)
        {
            // Only ModuleType.Chegss is served. Any other value throws
            // ArgumentOutOfRangeException.
            return moduleType switch
            {
                ModuleType.Chegss => new List<IDownloadable> { downloadableArchive },
                _ => throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null)
            };
        }
        /// <summary>
        /// LoadWAV builds every clip at this rate, since the decoder call yields only the channel
        /// count and the samples.
        /// </summary>
        private const int sampleRate = 44100;
        public Sprite[] GetChegssStimuliSprites(String setStims)
        {
            return GetPreparedDataSprites(setStims);
        }

        public AudioClip[] GetChegssStimuliAudio(String setStims)
        {
            return GetPreparedDataAudio( setStims);
        }

        //Checks if stimuli related to set of stims has been downloaded.
        public bool GetStimuliAvailable()
        {
            // Path.Combine throws on a null FolderPath, so the loaders and PathExists need the
            // archive on disk first.
            return downloadableArchive.FolderPath != null;
        }

        //Loads a sprite from filepath
        public static Sprite LoadSprite(string FilePath)
        {
            // Load a PNG or JPG image from disk to a Texture2D, assign this texture to a new sprite and return its reference

            Texture2D SpriteTexture = null;
            Sprite NewSprite = null;

            // A missing file and undecodable bytes both end in a null sprite.
            if (File.Exists(FilePath))
            {
                byte[] fileData = File.ReadAllBytes(FilePath);
                // LoadImage resizes the texture to the decoded image, so the initial 2x2 size does
                // not matter.
                SpriteTexture = new Texture2D(2, 2);
                if (!SpriteTexture.LoadImage(fileData))
                {
                    return null;
                }
            }

            if (SpriteTexture != null)
            {
                // The pivot is at the bottom-left with 100 pixels per unit. The name keeps the
                // file extension, which the dataset matches against choice file names.
                NewSprite = Sprite.Create(SpriteTexture, new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0, 0), 100f, 0, SpriteMeshType.Tight);
                NewSprite.name = Path.GetFileName(FilePath);
            }

            return NewSprite;
        }

        //Loads a wave file from filepath
        public static AudioClip LoadWAV(string FilePath)
        {
            WaveEncoding.LoadFile(FilePath, out int channels, out float[] data);
            // Frames per channel are the interleaved sample count divided by channels: 88200
            // stereo samples give 44100 frames, which is one second at 44100 Hz.
            AudioClip newClip = AudioClip.Create(Path.GetFileName(FilePath), data.Length / channels, channels, sampleRate, false);
            newClip.SetData(data, 0);
            return newClip;
        }

        //Loads all sprites in path set
        private Sprite[] GetPreparedDataSprites(string setStims)
        {
            var imageFolderPath = Path.Combine(downloadableArchive.FolderPath, ChegssDataDirectory, setStims, "Images");
            var handPosSprites = new Sprite[MAX_STIMULI_INDEX];

            var i = 0;

            // Each digit run is padded to four places before comparing, so img2 sorts before img10
            // as img0002 against img0010. The audio loader below sorts the same way.
            foreach (var file in new DirectoryInfo(imageFolderPath)
                .GetFiles("*.*")
                .OrderBy(file => Regex.Replace(file.Name, @"\d+", match => match.Value.PadLeft(4, '0')))
                .ToArray())
            {
                // Every file in the folder is loaded regardless of extension, and a failed decode
                // leaves a null slot.
                handPosSprites[i] = LoadSprite(file.ToString());
                i += 1;
            }
            return handPosSprites;
        }

        //Loads audio files from path sets
        private AudioClip[] GetPreparedDataAudio(string setStims)
        {
            var imageFolderPath = Path.Combine(downloadableArchive.FolderPath, ChegssDataDirectory, setStims, "Audio");
            var stimuliClips = new AudioClip[MAX_STIMULI_INDEX];

            var i = 0;

            foreach (var file in new DirectoryInfo(imageFolderPath)
                .GetFiles("*.*")
                .OrderBy(file => Regex.Replace(file.Name, @"\d+", match => match.Value.PadLeft(4, '0')))
                .ToArray())
            {
                stimuliClips[i] = LoadWAV(file.ToString());
                i += 1;
            }
            return stimuliClips;
        }

        public bool PathExists(string stimName)
        {
            return Directory.Exists(Path.Combine(downloadableArchive.FolderPath, ChegssDataDirectory, stimName));
        }
    }
}
