/*
 * Supplies CRM talker recordings to the spatial-release stimuli. It lists the three language
 * modules, hands out one downloadable archive per talker and language, reports whether those
 * archives are present, and loads one recording as a prepared audio stream. Archives are cached
 * per (talker, language) pair, so availability checks and clip loading work on the same archive
 * object. GetSRClip builds the recording filename from the track's callsign, color and number
 * codes, loads it from the archive folder, standardizes its RMS, windows it and passes it through
 * Center.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using static RALNOFEN.Audio.WaveEncoding;
using static RALNOFEN.Audio.Windowing;
using RALNOFEN.Experimentation;
using Downloadable;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli.SpatialRelease
{
	public class SpatialReleaseLibrary : IModuleLibrary
	{
		private const string BASE_ADDRESS = "https://files.example/PART/Modules";

		private const int MONO_SILENT_SAMPLES = 1024;
		/// <summary>
		/// Window length in seconds; it is multiplied by the clip's sampling rate and truncated to
		/// a whole number of samples.
		/// </summary>
		private const float WINDOW_DURATION = 0.02f;

		private static SpatialReleaseLibrary _instance;
		/// <summary>
		/// Created on first access and reused after that, so the archive cache lasts for the whole
		/// run.
		/// </summary>
		public static SpatialReleaseLibrary Instance => _instance ??= new SpatialReleaseLibrary();
		public ModuleInfo[] AvailableModules => new[]
		{
			new ModuleInfo( "CRM English Talkers", ModuleType.CoordinateResponse_EN ),
			new ModuleInfo( "CRM Spanish Talkers", ModuleType.CoordinateResponse_SP ),
			new ModuleInfo( "CRM Greek Talkers", ModuleType.CoordinateResponse_GK )
		};

		/// <summary>
		/// Unrecognized module types throw. Otherwise the mapped language gets one archive for each
		/// talker below Talker.MAX.
		/// </summary>
		public List<IDownloadable> GetDownloadables( ModuleType moduleType )
		{
			var language = moduleType switch
			{
				ModuleType.CoordinateResponse_EN => TalkerLanguage.English,
				ModuleType.CoordinateResponse_SP => TalkerLanguage.Spanish,
				ModuleType.CoordinateResponse_GK => TalkerLanguage.Greek,
				_ => throw new ArgumentOutOfRangeException( nameof( moduleType ), moduleType, null )
			};

			var result = new List<IDownloadable>();
			for( var talker = Talker._0; talker < Talker.MAX; talker++ )
			{ result.Add( GetDownloadable( talker, language ) ); }
			return result;
		}

		/// <summary>
		/// Does nothing unless the CRMCorpus data subdirectory exists. When it does, every talker
		/// in every language is passed to PerformSingleMigration under its asset name.
		/// </summary>
		public void PerformMigration()
		{
			if( !Directory.Exists( RALNOFEN.IO.DataManagement.PathForDataSubDirectory( "Modules", "CRMCorpus" ) ) )
			{ return; }
			for( var language = TalkerLanguage.English; language < TalkerLanguage.MAX; language++ )
			{
				for( var talker = Talker._0; talker < Talker.MAX; talker++ )
				{
					IModuleLibrary.PerformSingleMigration( GetDownloadable( talker, language ), "CRMCorpus", talker.ToAssetName( language ) );
				}
			}
		}

		/// <summary>
		/// Keyed by talker and language, so repeated requests for one pair return the same archive
		/// instance.
		/// </summary>
		private readonly Dictionary<(Talker, TalkerLanguage), DownloadableArchive> downloadableArchives
			= new Dictionary<(Talker, TalkerLanguage), DownloadableArchive>();

		public DownloadableArchive GetDownloadable( Talker talker, TalkerLanguage language )
		{
			var key = (talker, language);
			if( !downloadableArchives.TryGetValue( key, out var archive ) )
			{
				var assetName = talker.ToAssetName( language );
				archive = new DownloadableArchive
				{
					URL = $"{BASE_ADDRESS}/{assetName}.zip",
					DisplayName = $"CRM {language} Talker ({talker.ToInt()})"
				};
				downloadableArchives[ key ] = archive;
			}
			return archive;
		}

		public IBGCStream GetSRClip( SpatialReleaseTrackInfo trackInfo ) => GetPreparedData( trackInfo );

		/// <summary>
		/// A null FolderPath on the archive counts as not downloaded.
		/// </summary>
		public bool GetCRMTalkerAvailable( Talker talker, TalkerLanguage language ) => GetDownloadable( talker, language ).FolderPath != null;

		/// <summary>
		/// True only when every talker of the language has a folder; a single missing talker makes
		/// the whole language unavailable.
		/// </summary>
		public bool GetCRMAvailable( TalkerLanguage language )
		{
			for( var talker = Talker._0; talker < Talker.MAX; talker++ )
			{
				if( GetDownloadable( talker, language ).FolderPath == null )
				{ return false; }
			}
			return true;
		}

		private IBGCStream GetPreparedData( SpatialReleaseTrackInfo trackInfo )
		{
			var downloadable = GetDownloadable( trackInfo.talker, trackInfo.language );
			// The filename is callsign code, then color code, then number code, e.g. Ringo, Color2
			// and _3 give "010202.wav". Path.Combine throws when FolderPath is null, so the
			// archive must be present before a clip is requested.
			var path = Path.Combine( downloadable.FolderPath, $"{trackInfo.callsign.ToFilename()}{trackInfo.color.ToFilename()}{trackInfo.number.ToFilename()}.wav" );

			WaveEncoding.LoadBGCStream( path, out var buffer );

			// RMS is standardized before the Hann window is applied, so the tapered edges play no
			// part in the level scaling.
			var windowed = buffer.StandardizeRMS( 0.0078125 ).Window( Function.Hann, (int)( WINDOW_DURATION * buffer.SamplingRate ) );
			var final = windowed.Center( MONO_SILENT_SAMPLES, MONO_SILENT_SAMPLES );
			return final;
		}
	}
}
