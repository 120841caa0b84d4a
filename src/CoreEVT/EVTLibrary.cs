/*
 * Lazily created singleton that describes one downloadable zip of EVT stimuli and turns its
 * unpacked folder into Unity assets. For a set name it reads every file under the set's Images or
 * Audio folder. It sorts them with digit runs padded to four places and loads each into a Sprite
 * or AudioClip in a fixed 100-slot array. The dataset source asset calls this with its own name
 * and copies the arrays slot by slot, so file order decides which asset lands in which slot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using RALNOFEN.Audio;
using UnityEngine;

namespace CoreEVT
{
    public class EVTLibrary : IModuleLibrary
    {
        /// <summary>
        /// Created on first Instance access and kept in this static field afterwards.
        /// </summary>
        private static EVTLibrary _instance;
        public static EVTLibrary Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EVTLibrary();
                }
                return _instance;
            }
        }
        
        /// <summary>
        /// The single archive used by GetDownloadables, PerformMigration and EVTModuleDirectory;
        /// its FolderPath is the root of every loader path.
        /// </summary>
        private readonly Downloadable.DownloadableArchive downloadableArchive = new Downloadable.DownloadableArchive
        {
            URL = BASE_ADDRESS + "/" + evtDataDirectory + ".zip",
            DisplayName = "EVT Assets"
        };
        
        // this is the address containing the adjusted stimuli images
        private const string BASE_ADDRESS = "https://stimuli-assets.example/files/Images";
        /// <summary>
        /// Fixed capacity of the sprite and audio arrays; a set folder with more than 100 files
        /// overruns it with IndexOutOfRangeException.
        /// </summary>
        private const int MAX_STIMULI_INDEX = 100;
        private const string evtDataDirectory = "EmotionalVocalisationTaskStimuli";
        /// <summary>
        /// LoadWAV creates every clip at this rate, since LoadFile returns only the channel count
        /// and the samples.
        /// </summary>
        private const int sampleRate = 44100;
        
        
        private string EVTModuleDirectory => downloadableArchive.FolderPath;

        public ModuleInfo[] AvailableModules => new[]
        {
            new ModuleInfo("EVT Assets", ModuleType.CoreEVT),
        };
        
        public List<Downloadable.IDownloadable> GetDownloadables(ModuleType moduleType)
        {
            // Only the CoreEVT module is served; any other type throws.
            if (moduleType != ModuleType.CoreEVT)
                throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null);
            return new List<Downloadable.IDownloadable>()
            {
                downloadableArchive
            };
        }
        
        public void PerformMigration()
        {
            IModuleLibrary.PerformSingleMigration(downloadableArchive, evtDataDirectory);
        }

        public Sprite[] GetEVTStimuliSprites(string setStims)
        {
            return GetPreparedDataSprites(setStims);
        }
        
        public AudioClip[] GetEVTStimuliAudio(string setStims)
        {
            return GetPreparedDataAudio(setStims);
        }


        public bool GetStimuliAvailable()
        {
            // True whenever the archive reports a folder path; the files inside are not checked.
            return EVTModuleDirectory != null;
        }
        
        //Legend: Load the sprites that are the images from of the folder of the stim's set
        public Sprite LoadSprite(string FilePath)
        {
            Texture2D SpriteTexture = null;

            if (File.Exists(FilePath))
            {
                var FileData = File.ReadAllBytes(FilePath);
                // The 2x2 size is only a starting value; LoadImage resizes the texture to the
                // decoded image.
                SpriteTexture = new Texture2D(2, 2);

                // Bytes that do not decode as an image give null, so non-image files in the folder
                // become null slots.
                if (!SpriteTexture.LoadImage(FileData))
                {
                    return null;
                }
            }

            // Rect spans the whole texture, and the pivot (0,0) is the bottom-left corner.
            var sprite = Sprite.Create(
                SpriteTexture,
                new Rect(0.0f, 0.0f, SpriteTexture.width, SpriteTexture.height),
                new Vector2(0, 0)
            );
            // The name keeps the extension, which is what choice.file is matched against.
            sprite.name = Path.GetFileName(FilePath);

            return sprite;
        }
        
        public AudioClip LoadWAV(string FilePath)
        {
            WaveEncoding.LoadFile(FilePath, out int numberOfChannels, out float[] samples);
            // Samples are interleaved, so frames = samples / channels: 88200 stereo samples give
            // 44100 frames, one second at 44100 Hz.
            var clip = AudioClip.Create(Path.GetFileName(FilePath), samples.Length / numberOfChannels,
                numberOfChannels, sampleRate, false);
            clip.SetData(samples, 0);
            return clip;
        }

        private Sprite[] GetPreparedDataSprites(string setStims)
        {
            // For set "S" this is the archive folder +
            // "/EmotionalVocalisationTaskStimuli/S/Images"; Path.Combine with one element returns
            // it unchanged.
            var directory = "/" + evtDataDirectory + "/" + setStims + "/Images";
            Sprite[] localSpriteArray = new Sprite[MAX_STIMULI_INDEX];
            var spriteIndex = 0;

            //Sorting files by name, since when images went from 'x-9.png' to '-10.png' the ordering get weird, this prevents that
            foreach (var file in new DirectoryInfo(Path.Combine(new[] {EVTModuleDirectory + directory})).GetFiles("*.*").OrderBy(file =>
                Regex.Replace (file.Name, @"\d+", (match => {
                    // Sort key pads each digit run to four places: "x-9.png" becomes "x-0009.png"
                    // and "x-10.png" becomes "x-0010.png", so 9 sorts before 10; runs longer than
                    // four digits are left as they are.
                    return match.Value.PadLeft(4, '0');
                }
            ))).ToArray())
            {
                Debug.Log("File: " + file);
                // Every file matching *.* is loaded in sorted order; slots after the last file
                // stay null.
                localSpriteArray[spriteIndex] = LoadSprite(file.ToString());
                Debug.Log(localSpriteArray[spriteIndex]);
                spriteIndex++;
            }
            
            return localSpriteArray;
        }

        private AudioClip[] GetPreparedDataAudio(string setStims)
        {
            var directory = "/" + evtDataDirectory + "/" + setStims + "/Audio";
            AudioClip[] localAudioArray = new AudioClip[MAX_STIMULI_INDEX];
            var audioIndex = 0;

            //Sorting files by name, since when images went from 'x-9.png' to '-10.png' the ordering get weird, this prevents that
            foreach (var file in new DirectoryInfo(Path.Combine(new[] {EVTModuleDirectory + directory})).GetFiles("*.*").OrderBy(file =>
                         Regex.Replace (file.Name, @"\d+", (match => {
                             return match.Value.PadLeft(4, '0');
                         }
                         ))).ToArray())
            {
                // Each file in the Audio folder is decoded as WAV in the same padded-number order
                // as the images.
                localAudioArray[audioIndex] = LoadWAV(file.ToString());
                audioIndex++;
            }
            
            return localAudioArray;
        }
    }
}
