/*
 * Publishes one downloadable archive of emotion images and loads an emotion's images as Unity
 * sprites. Lookups walk file numbers 1 to 12 in the emotion's subfolder, named like "Happy 3.png",
 * load each through LoadSprite, and stop at the first missing file. The library is a lazily
 * created singleton sharing one archive object, whose FolderPath decides availability.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Downloadable;

namespace Stimuli.ER40 {
    public class ER40Library : IModuleLibrary {
        private static ER40Library _instance;
        public static ER40Library Instance {
            get {
                if(_instance == null) {
                    _instance = new ER40Library();
                }
                return _instance;
            }
        }

        private const string BASE_ADDRESS = "https://downloads.example/PART/Modules";

        private readonly Downloadable.DownloadableArchive downloadableArchive = new Downloadable.DownloadableArchive() {
            URL = $"{BASE_ADDRESS}/ER40Stimuli.zip",
            DisplayName = "ER40 Images",
        };

        /// <summary>
        /// Files are numbered 1 through this value, so at most 12 sprites come back per emotion.
        /// </summary>
        private const int MAX_STIMULI_INDEX = 12;
        private const string ER40HappyDirectory = "Happy";
        private const string ER40SadDirectory = "Sad";
        private const string ER40AngryDirectory = "Angry";
        private const string ER40FearfulDirectory = "Fearful";
        private const string ER40NeutralDirectory = "Neutral";
        /// <summary>
        /// An emotion missing from this map makes the indexer throw, which ER40FilePath catches and
        /// turns into null.
        /// </summary>
        private readonly Dictionary<ER40SetMaker.Emotion, string> emotionToDirectoryDictionary = new Dictionary<ER40SetMaker.Emotion, string>() {
        { ER40SetMaker.Emotion.Happy, ER40HappyDirectory },
        { ER40SetMaker.Emotion.Sad, ER40SadDirectory },
        { ER40SetMaker.Emotion.Angry, ER40AngryDirectory },
        { ER40SetMaker.Emotion.Fearful, ER40FearfulDirectory },
        { ER40SetMaker.Emotion.Neutral, ER40NeutralDirectory }
        };
        /// <summary>
        /// Null until the archive has a folder, which is what GetStimuliAvailable tests.
        /// </summary>
        private string ER40ModuleDirectory => downloadableArchive.FolderPath;

        public ModuleInfo[] AvailableModules => new ModuleInfo[] {
            new ModuleInfo("ER40 Images", ModuleType.ER40),
        };

        public List<IDownloadable> GetDownloadables(ModuleType moduleType) {
            if(moduleType != ModuleType.ER40) throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null);
            return new List<IDownloadable> { downloadableArchive };
        }

        public void PerformMigration() {
            IModuleLibrary.PerformSingleMigration(downloadableArchive, "ER40Stimuli");
        }

        public Sprite[] GetER40Stimuli(ER40SetMaker.Emotion emotion) {
            return GetPreparedData(emotion);
        }

        public bool GetStimuliAvailable() {
            return ER40ModuleDirectory != null;
        }

        /// <summary>
        /// Returns filepath for the emotion image
        /// </summary>
        private string ER40FilePath(ER40SetMaker.Emotion emotion, int fileIndex) {
            try {
                // For Happy and index 3 this builds <folder>/Happy/Happy 3.png; a null folder
                // makes Path.Combine throw, so the catch returns null.
                return Path.Combine(ER40ModuleDirectory, emotionToDirectoryDictionary[emotion], $"{emotion}" + " " + $"{fileIndex}" + ".png").ToString();
            } catch { }
            return null;
        }

        public Sprite LoadSprite(string FilePath) {
            Texture2D aTexture = null;
            if(File.Exists(FilePath)) {
                byte[] fileData = File.ReadAllBytes(FilePath);
                // The 2×2 size is only a starting point, because Unity's LoadImage replaces the
                // texture's size and pixels with the decoded image.
                aTexture = new Texture2D(2, 2);
                if(!ImageConversion.LoadImage(aTexture, fileData)) {
                    return null;
                }
            }
            // Pivot at the bottom-left corner, 100 pixels per world unit, no extrusion, tight
            // mesh.
            return Sprite.Create(aTexture,
                            new Rect(0.0f, 0.0f, aTexture.width, aTexture.height),
                            new Vector2(0.0f, 0.0f),
                            100,
                            0,
                            SpriteMeshType.Tight);
        }
        
        private Sprite[] GetPreparedData(ER40SetMaker.Emotion emotion) {
            Sprite[] sprites = new Sprite[MAX_STIMULI_INDEX];
            for(int index = 0; index < MAX_STIMULI_INDEX; index++) {
                string filePath = ER40FilePath(emotion, index + 1);
                // File.Exists is false for a null path too, so a bad path also ends the loop; if
                // files 1–5 exist, index 5 resizes the array to five sprites.
                if(!File.Exists(filePath)) {
                    // return as many sprites as could be successfully loaded
                    Array.Resize(ref sprites, index);
                    return sprites;
                }
                // A decode failure in LoadSprite leaves a null entry at this slot.
                sprites[index] = LoadSprite(filePath);
            }
            return sprites;
        }
    }
}
