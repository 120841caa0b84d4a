#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using MatchToSample;
using System.Text.RegularExpressions;
using RALNOFEN.Utility;
using UnityEngine.Networking;
using UnityEngine.Events;


namespace MatchToSample
{
    public class MatchToSampleLibrary : IModuleLibrary
    {
        private readonly Downloadable.DownloadableArchive downloadableArchive = new Downloadable.DownloadableArchive()
        {
            URL = "https://files.example/PART/Images/MatchToSampleTaskStimuli.zip",
            DisplayName = "Match To Sample Assets"
        };

        private static MatchToSampleLibrary _instance;
        public static MatchToSampleLibrary Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new MatchToSampleLibrary();
                return _instance;
            }
        }

        const string BASE_ADDRESS = "https://files.example/PART/Images";

        const int MAX_STIMULI_INDEX = 100;// max # of stims allowed (defined in prepare data tool)
        const string matchToSampleDataDirectory = "MatchToSampleTaskStimuli";
        const int sampleRate = 44100;

        public ModuleInfo[] AvailableModules => new ModuleInfo[] { new ModuleInfo("Match To Sample Assets", ModuleType.MatchToSample) };

        public List<Downloadable.IDownloadable> GetDownloadables(ModuleType moduleType)
        {
            var result = moduleType switch
            {
                ModuleType.MatchToSample => new List<Downloadable.IDownloadable> { downloadableArchive },

                _ => throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null),
            };
            return result as List<Downloadable.IDownloadable>;
        }
        public Sprite[] GetMatchToSampleStimuliSprites(string setStims)
        {
            return GetPreparedDataSprites(setStims);

        }
        public AudioClip[] GetMatchToSampleStimuliAudio(string setStims)
        {
            return GetPreparedDataAudio(setStims);
        }
        public bool GetStimuliAvailable()
        {
            if (downloadableArchive.FolderPath != null)
            {
                return true;
            }
            return false;
        }
        public static Sprite LoadSprite(string FilePath)
        {
            Texture2D spriteTexture = null;
            if (File.Exists(FilePath))
            {
                byte[] FileData = File.ReadAllBytes(FilePath);
                spriteTexture = new Texture2D(2, 2);
                if (!spriteTexture.LoadImage(FileData)) //..this will auto-resize the texture dimensions.
                    return null;
            }


            Sprite NewSprite = Sprite.Create(spriteTexture, new Rect(0, 0, spriteTexture.width, spriteTexture.height), new Vector2(0, 0), 100, 0, SpriteMeshType.FullRect);
            NewSprite.name = System.IO.Path.GetFileName(FilePath);
            return NewSprite;
        }
        public static AudioClip LoadWAV(string FilePath)
        {
            int sampleRateInt;
            float[] loadedClip;

            RALNOFEN.Audio.WaveEncoding.LoadFile(FilePath, out sampleRateInt, out loadedClip);

            AudioClip loadedAudioClip = AudioClip.Create(Path.GetFileName(FilePath), loadedClip.Length / sampleRateInt, sampleRateInt, sampleRate, false);
            loadedAudioClip.SetData(loadedClip, 0);
            return loadedAudioClip;
        }
        Sprite[] GetPreparedDataSprites(string setStims)
        {
            string folderPath = Path.Combine(downloadableArchive.FolderPath, matchToSampleDataDirectory, setStims, "Images");
            Sprite[] stimuli = new Sprite[MAX_STIMULI_INDEX];
            int i = 0;
            var info = new DirectoryInfo(folderPath);
            var fileInfo = info.GetFiles("*.*");
            foreach (FileInfo file in fileInfo.OrderBy(file => Regex.Replace(file.Name, @"\d+", match => match.Value.PadLeft(4, '0'))).ToArray())
            {

                stimuli[i] = MatchToSampleLibrary.LoadSprite(file.ToString());
                i++;
            }
            return stimuli;
        }
        AudioClip[] GetPreparedDataAudio(string setStims)
        {
            string folderPath = Path.Combine(downloadableArchive.FolderPath, matchToSampleDataDirectory, setStims, "Audio");
            AudioClip[] stimuli = new AudioClip[MAX_STIMULI_INDEX];

            int i = 0;
            var info = new DirectoryInfo(folderPath);
            var fileInfo = info.GetFiles("*.*");
            foreach (FileInfo file in fileInfo.OrderBy(file => Regex.Replace(file.Name, @"\d+", match => match.Value.PadLeft(4, '0'))).ToArray())
            {
                stimuli[i] = MatchToSampleLibrary.LoadWAV(file.ToString());
                i++;
            }
            return stimuli;
        }
    }
}
