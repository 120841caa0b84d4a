/*
 * Gives single-instance access to a downloadable archive of numbered JPEG pictures and turns them
 * into Unity sprites. File paths are built from a zero-padded index under the archive folder.
 * Callers can either load every index at once into a sparse array or ask for one path at a time
 * and load it with LoadSprite. Missing files and unreadable images produce null entries rather
 * than errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RALNOFEN.Parameters;
using Downloadable;
using UnityEngine;

namespace Stimuli.KnowledgeBuilder
{
    public class KnowledgeBuilderLibrary : IModuleLibrary
    {
        private static KnowledgeBuilderLibrary _instance;
        private readonly DownloadableArchive downloadableArchive = new DownloadableArchive
        {
            URL = BASE_ADDRESS + "/kbpictures.zip",
            DisplayName = "Knowledge Builder Images"
        };
        private const string BASE_ADDRESS = "https://content.example/PART/Images";
        /// <summary>
        /// Serves both as the array length and as ImageCount, so valid indices run from 0 to 9091.
        /// </summary>
        private const int MAX_STIMULI_INDEX = 9092;

        public static KnowledgeBuilderLibrary Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new KnowledgeBuilderLibrary();
                }
                return _instance;
            }
        }

        private string KnowledgeBuilderModuleDirectory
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
                    new ModuleInfo("Knowledge Builder Images", ModuleType.KnowledgeBuilder)
                };
            }
        }

        public List<IDownloadable> GetDownloadables(ModuleType moduleType)
        {
            List<IDownloadable> downloadables;
            if (moduleType == ModuleType.KnowledgeBuilder)
            {
                downloadables = new List<IDownloadable>() { downloadableArchive };
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null);
            }
            return downloadables;
        }
        #region IModuleLibrary Implementation
        public Sprite[] GetKnowledgeBuilderStimuli()
        {
            return GetPreparedData();
        }

        public bool GetStimuliAvailable()
        {
            return KnowledgeBuilderModuleDirectory != null;
        }

        private string KnowledgeBuilderFilePath(int fileIndex)
        {
            try
            {
                // "D4" pads to four digits, so index 7 becomes "pic0007.jpg". If the folder path
                // is null, Path.Combine throws ArgumentNullException, which the catch turns into a
                // null result.
                return Path.Combine(KnowledgeBuilderModuleDirectory, "pic" + fileIndex.ToString("D4") + ".jpg").ToString();
            }
            catch { }

            return null;
        }

        public Sprite LoadSprite(string FilePath)
        {
            Texture2D texture = null;

            // A missing file leaves texture null, which gives a null sprite below.
            if (File.Exists(FilePath))
            {
                byte[] imageData = File.ReadAllBytes(FilePath);

                // LoadImage replaces the 2x2 placeholder with the decoded image's size; if
                // decoding fails, null is returned.
                texture = new Texture2D(2, 2); // Temporary texture with any size
                if (!texture.LoadImage(imageData))
                {
                    return null;
                }
            }

            if (texture == null)
            {
                return null;
            }

            // The pivot is at the bottom-left corner, with 100 pixels per world unit, no extrusion
            // and a tight mesh.
            return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0f, 0f), 100f, 0, SpriteMeshType.Tight);
        }

        public int ImageCount()
        {
            return MAX_STIMULI_INDEX;
        }
        public string FilePathAtIndex(int index) 
        {
            var imagePath = KnowledgeBuilderFilePath(index);
            // File.Exists returns false for a null path, so a null from KnowledgeBuilderFilePath
            // also gives null here.
            if(File.Exists(imagePath)) return imagePath;

            return null;
        }

        private Sprite[] GetPreparedData()
        {
            // All images are loaded synchronously in one call; any index without a file keeps a
            // null slot, so the array stays aligned with the file numbers.
            var images = new Sprite[MAX_STIMULI_INDEX];
            for (var i = 0; i < MAX_STIMULI_INDEX; i++)
            {
                var filePath = KnowledgeBuilderFilePath(i);
                if (File.Exists(filePath))
                {
                    images[i] = LoadSprite(filePath);
                }
            }

            return images;
        }
        #endregion
    }
}
