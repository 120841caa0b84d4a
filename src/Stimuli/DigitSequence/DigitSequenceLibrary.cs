/*
 * Serves the recorded digit clips for the digit sequence stimuli, in English or Spanish, each from
 * its own downloadable archive. The module listing, download lookup and migration all use the same
 * two archive objects. The folder path an archive reports therefore decides both whether a
 * language is available and where its clips are read. A clip request resolves a file path for the
 * digit, loads it as a stream, and returns it level-standardized, windowed and padded. Any failure
 * along the way yields null instead of a stream.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Audio.Synthesis;
using static RALNOFEN.Audio.Windowing;
using RALNOFEN.Audio.NAudioWrappers;
using RALNOFEN.Commands;
using RALNOFEN.Experiment;
using RALNOFEN.IO;
using RALNOFEN.Parameters;
using RALNOFEN.Localization;

using Downloadable;
using AVDAT;

using ExperienceTools = RALNOFEN.Experiment.ExperienceTools;
using Random = System.Random;
using RandomGen = RALNOFEN.DataStructures.Generic.Random.RandomGenerationExtensions;
using GenGroup = RALNOFEN.DataStructures.Generic.Random.GenerationGrouping;
using RALNOFEN.Browser.WebResults;
using Extensions.UnityEngineExtensions;

namespace Stimuli.DigitSequence {
public class DigitSequenceLibrary : IModuleLibrary
{
    /// <summary>
    /// Created on first access through Instance and reused afterwards; the public constructor still
    /// allows separate instances with their own archive objects.
    /// </summary>
    private static DigitSequenceLibrary _instance;
    public static DigitSequenceLibrary Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DigitSequenceLibrary();
            }

            return _instance;
        }
    }

    private const string BASE_ADDRESS = "https://files.example/PART/Modules";
    private readonly DownloadableArchive downloadableArchiveEnglish = new DownloadableArchive() { URL = $"{BASE_ADDRESS}/Digits.zip", DisplayName = "Sequence Digits English" };
    private readonly DownloadableArchive downloadableArchiveSpanish = new DownloadableArchive() { URL = $"{BASE_ADDRESS}/Digits_SP.zip", DisplayName = "Sequence Digits Spanish" };

    public DigitSequenceLibrary() { }

    public ModuleInfo[] AvailableModules => new ModuleInfo[] {
        new ModuleInfo("Sequence Digits English", ModuleType.Digits_EN),
        new ModuleInfo("Sequence Digits Spanish", ModuleType.Digits_SP)
    };

    /// <summary>
    /// Each module type maps to exactly one archive; any other value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public List<IDownloadable> GetDownloadables(ModuleType moduleType) {
        switch (moduleType) {
            case ModuleType.Digits_EN:
                return new List<IDownloadable>() { downloadableArchiveEnglish };
            case ModuleType.Digits_SP:
                return new List<IDownloadable>() { downloadableArchiveSpanish };
            default:
                throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null);
        }
    }

    public void PerformMigration() {
        IModuleLibrary.PerformSingleMigration(downloadableArchiveEnglish, new[] { "Digits", "EN" });
        IModuleLibrary.PerformSingleMigration(downloadableArchiveSpanish, new[] { "Digits", "SP" });
    }

	public IBGCStream GetDigitClip(int digit, AVDATLanguage language) =>
		GetPreparedData(digit, language);

	/// <summary>
	/// Any other language value yields false, even when both archives are present.
	/// </summary>
	public bool GetDigitsAvailable(AVDATLanguage language) =>
		(language == AVDATLanguage.English && downloadableArchiveEnglish.FolderPath != null) ||
		(language == AVDATLanguage.Spanish && downloadableArchiveSpanish.FolderPath != null);

	/// <summary>
	/// Looks for a file named from the digit padded to two places (7 gives Digit_07.wav) in the
	/// archive folder only, not its subfolders. Returns null when nothing matches or when
	/// enumeration throws, for example on a null or missing folder. An unknown language is logged
	/// and retried as English.
	/// </summary>
	private string DigitFilePath(int digit, AVDATLanguage language) {
        try {

            string folderPath = language == AVDATLanguage.Spanish
                ? downloadableArchiveSpanish.FolderPath : downloadableArchiveEnglish.FolderPath;
            switch (language) {
                case AVDATLanguage.English:
                    return Directory.EnumerateFiles(folderPath, $"Digit_{digit:D2}.wav", SearchOption.TopDirectoryOnly).FirstOrDefault();
                case AVDATLanguage.Spanish:
                    return Directory.EnumerateFiles(folderPath, $"Digit_{digit:D2}.wav", SearchOption.TopDirectoryOnly).FirstOrDefault();
                default:
				Debug.LogError($"Unknown language: {language}. Using English.");
				return DigitFilePath(digit, AVDATLanguage.English);
			}
		} catch { }
		return null;
	}

    // Utility
    private const int MONO_SILENT_SAMPLES = 1024;
    private const float WINDOW_DURATION = 0.02f;
	/// <summary>
	/// The Hann window length is in samples: at 44100 Hz, 0.02 s gives 882. RMS is standardized to
	/// 1/128 before windowing, and 1024 is passed to Center as both arguments.
	/// </summary>
	private IBGCStream GetPreparedData(int digit, AVDATLanguage language) {
		string filePath = DigitFilePath(digit, language);
		if (string.IsNullOrEmpty(filePath))
			return null;
		if (!WaveEncoding.LoadRALNOFENStream(filePath, out IBGCStream signal))
			return null;
		return signal
			.StandardizeRMS(1.0 / 128)
			.Window(Function.Hann, (int)(WINDOW_DURATION * signal.SamplingRate))
			.Center(MONO_SILENT_SAMPLES, MONO_SILENT_SAMPLES);
	}

}
}
