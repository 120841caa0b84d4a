using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ACT.Utility;
using Downloadable;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli;
using UnityEngine;

namespace ACT.WordList
{
    /// <summary>A recording an ACT stage plays.</summary>
    public interface IACTAudioType
    {
        IBGCStream AudioStream { get; }
    }

    /// <summary>Whether a countdown runs before the response.</summary>
    public interface ICountdownType
    {
        /// <summary>Countdown length in seconds; 0 for none.</summary>
        int GetCountdownSeconds();
    }

    [PropertyChoiceTitle("No Countdown", "NoCountdown")]
    public class NoCountdown : CommonPropertyGroup, ICountdownType
    {
        public int GetCountdownSeconds() => 0;
    }

    [IntFieldDisplay(nameof(Seconds), "Countdown Time", 3, 1, 60, "s")]
    [PropertyChoiceTitle("Countdown", "Countdown")]
    public class Countdown : CommonPropertyGroup, ICountdownType
    {
        [DisplayInputField(nameof(Seconds))]
        public int Seconds { get; set; } = 3;

        public int GetCountdownSeconds() => Seconds;
    }

    /// <summary>What happens between the word pairs of a recall stage.</summary>
    public interface IBetweenPairsBehavior
    {
    }

    /// <summary>The order words are shown in: the fixed trial orders, or a random one.</summary>
    public enum WordOrderType
    {
        Trial1 = 0,
        Trial2,
        Trial3,
        Random,
        LAST
    }

    /// <summary>The order of the recognition words (four groups of five).</summary>
    public enum RecognitionWordOrderType
    {
        Standard = 0,
        RandomFull,
        RandomWithinGroups,
        RandomGroupOrder,
        RandomGroupOrderAndWithinGroups,
        LAST
    }

    public static class WordOrderSerialization
    {
        public static string ToSerializationString(this WordOrderType wordOrder) => wordOrder.ToString();

        public static string ToSerializationString(this RecognitionWordOrderType wordOrder) => wordOrder.ToString();

        public static WordOrderType ToWordOrderType(string value) =>
            Enum.TryParse(value, out WordOrderType result) ? result : WordOrderType.Trial1;

        public static RecognitionWordOrderType ToRecognitionWordOrderType(string value) =>
            Enum.TryParse(value, out RecognitionWordOrderType result) ? result : RecognitionWordOrderType.Standard;
    }

    /// <summary>The stages of the ACT word-list tasks: a label, listed under it.</summary>
    public abstract class WordListBaseStageInfo : BatteryStageInfo
    {
        [DisplayInputField(nameof(StageLabel))]
        public string StageLabel { get; set; }

        public override string DisplayText => StageLabel;

        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// The ACT recordings (Ogg Vorbis) of the ACT module: Stories/NAME.ogg, Questions/NAME.ogg
    /// and one folder a word-pair order under WordPairs/.
    /// </summary>
    public class ACTLibrary : IModuleLibrary
    {
        private static ACTLibrary _instance;
        public static ACTLibrary Instance => _instance ??= new ACTLibrary();

        private readonly DownloadableArchive downloadableArchive = new DownloadableArchive()
        {
            URL = "https://gamefiles.example/PART/Modules/ACT.zip",
            DisplayName = "ACT Audio"
        };

        private string ModuleDirectory => downloadableArchive.FolderPath;

        public ModuleInfo[] AvailableModules => new[] { new ModuleInfo("ACT Audio", ModuleType.ACT) };

        public List<IDownloadable> GetDownloadables(ModuleType moduleType) =>
            moduleType == ModuleType.ACT
                ? new List<IDownloadable> { downloadableArchive }
                : throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null);

        public void PerformMigration()
        {
        }

        public IEnumerable<string> GetStoryNames() => FileNames("Stories");

        public IEnumerable<string> GetQuestionNames() => FileNames("Questions");

        public IEnumerable<string> GetWordPairOrderNames()
        {
            string dir = ModuleDirectory == null ? null : Path.Combine(ModuleDirectory, "WordPairs");
            return dir != null && Directory.Exists(dir)
                ? Directory.GetDirectories(dir).Select(Path.GetFileName).OrderBy(x => x)
                : Enumerable.Empty<string>();
        }

        /// <summary>
        /// The pairs of a word-pair order. WordPairs/ORDER/ holds one recording a word, named
        /// NN_WORD.ogg; in name order each two make a pair, the cue and then the word that goes
        /// with it. Empty when the order is missing.
        /// </summary>
        public List<ACTWordPair> GetWordPairs(string orderName)
        {
            string dir = ModuleDirectory == null || string.IsNullOrEmpty(orderName) ? null : Path.Combine(ModuleDirectory, "WordPairs", orderName);
            if (dir == null || !Directory.Exists(dir))
            {
                return new List<ACTWordPair>();
            }

            string[] files = Directory.GetFiles(dir, "*.ogg").OrderBy(x => x, StringComparer.Ordinal).ToArray();
            return Enumerable.Range(0, files.Length / 2)
                .Select(i => new ACTWordPair(files[2 * i], files[2 * i + 1]))
                .ToList();
        }

        public IBGCStream GetStoryTrack(string name) => LoadTrack("Stories", name);

        public IBGCStream GetQuestionTrack(string name) => LoadTrack("Questions", name);

        private IEnumerable<string> FileNames(string folder)
        {
            string dir = ModuleDirectory == null ? null : Path.Combine(ModuleDirectory, folder);
            return dir != null && Directory.Exists(dir)
                ? Directory.GetFiles(dir, "*.ogg").Select(Path.GetFileNameWithoutExtension).OrderBy(x => x)
                : Enumerable.Empty<string>();
        }

        /// <summary>A file's recording, decoded as it plays.</summary>
        internal static IBGCStream OpenTrack(string path) => new OggBGCStream(File.OpenRead(path));

        /// <summary>The named recording, decoded as it plays; null when it is missing.</summary>
        private IBGCStream LoadTrack(string folder, string name)
        {
            if (ModuleDirectory == null || string.IsNullOrEmpty(name))
            {
                return null;
            }

            string path = Path.Combine(ModuleDirectory, folder, name + ".ogg");
            if (!File.Exists(path))
            {
                Debug.LogError($"ACT recording not found: {path}");
                return null;
            }

            return OpenTrack(path);
        }
    }

    /// <summary>
    /// A word pair: the cue heard first and the word that goes with it (each its recording's
    /// name after NN_), with their recordings.
    /// </summary>
    public class ACTWordPair
    {
        public ACTWordPair(string cuePath, string targetPath)
        {
            CuePath = cuePath;
            TargetPath = targetPath;
        }

        public string CuePath { get; }

        public string TargetPath { get; }

        public string Cue => WordOf(CuePath);

        public string Target => WordOf(TargetPath);

        public IBGCStream CueTrack => ACTLibrary.OpenTrack(CuePath);

        public IBGCStream TargetTrack => ACTLibrary.OpenTrack(TargetPath);

        private static string WordOf(string path)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            int separator = name.IndexOf('_');
            return separator < 0 ? name : name.Substring(separator + 1);
        }
    }
}
