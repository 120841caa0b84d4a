/*
 * Builds each trial's sound for the CRM spatial-release stimulus: a target clip plus up to two
 * masker clips, each run through its own track transforms and summed. Every BuildBuffer call first
 * regenerates the trial. Talker, language and callsign come from the track properties, level and
 * spatial offset are read from the transform lists, and number and color are either fixed by
 * SetTrialInfo or drawn again. The getters and VerifyTarget then describe that most recent trial.
 * The stimulus class holds the three configurable tracks, builds the renderer, and reports whether
 * every language any track uses has all of its talker archives.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;
using RALNOFEN.Utility;
using Stimuli.Transforms;
using Random = System.Random;

namespace Stimuli.SpatialRelease
{
	public class SpatialReleasePipesRenderer : SoundBase
	{
		private SpatialReleasePipesStimulus Stimulus => stimBase as SpatialReleasePipesStimulus;

		/// <summary>
		/// Every track starts enabled, with MAX sentinels in most fields. GenerateNewTrialInfo
		/// fills talker, language and callsign before any clip is loaded, and fills number and
		/// color unless SetTrialInfo fixed them.
		/// </summary>
		public SpatialReleasePipesRenderer( SpatialReleasePipesStimulus stimulus ) : base( stimulus )
		{
			targetTrack = new SpatialReleaseTrackInfo
			{
				callsign = Callsign.Charlie,
				number = SelectionNumber.MAX,
				color = SelectionColor.MAX,
				talker = Talker.MAX,
				language = TalkerLanguage.English,
				enabled = true
			};
			maskerATrack = new SpatialReleaseTrackInfo
			{
				callsign = Callsign.MAX,
				number = SelectionNumber.MAX,
				color = SelectionColor.MAX,
				talker = Talker.MAX,
				language = TalkerLanguage.English,
				enabled = true
			};
			maskerBTrack = new SpatialReleaseTrackInfo
			{
				callsign = Callsign.MAX,
				number = SelectionNumber.MAX,
				color = SelectionColor.MAX,
				talker = Talker.MAX,
				language = TalkerLanguage.English,
				enabled = true
			};
		}

		/// <summary>
		/// Compares a response with the color and number of the most recently generated target, so
		/// it only matches the trial built by the last BuildBuffer call.
		/// </summary>
		public bool VerifyTarget( SelectionColor color, SelectionNumber number )
		{
			return targetTrack.color == color && targetTrack.number == number;
		}

		/// <summary>
		/// Regenerates the trial first so the getters below describe this mix. The target clip is
		/// always included, and each masker clip is transformed by its own track and added only
		/// when that track is enabled.
		/// </summary>
		protected override IBGCStream BuildBuffer( bool target, int index )
		{
			GenerateNewTrialInfo();
			var targetBuffer = Stimulus.TargetProperties.ApplyTransforms( SpatialReleaseLibrary.Instance.GetSRClip( targetTrack ), target );

			var mixer = new StreamAdder( new[] { targetBuffer } );

			if( maskerATrack.enabled ) { mixer.AddStream( Stimulus.MaskingTrackA.ApplyTransforms( SpatialReleaseLibrary.Instance.GetSRClip( maskerATrack ), target ) ); }
			if( maskerBTrack.enabled ) { mixer.AddStream( Stimulus.MaskingTrackB.ApplyTransforms( SpatialReleaseLibrary.Instance.GetSRClip( maskerBTrack ), target ) ); }

			return mixer;
		}

		public SelectionColor GetTargetColor() => targetTrack.color;

		public SelectionNumber GetTargetNumber() => targetTrack.number;

		public SelectionColor GetMaskerAColor() => maskerATrack.color;

		public SelectionNumber GetMaskerANumber() => maskerATrack.number;

		public SelectionColor GetMaskerBColor() => maskerBTrack.color;

		public SelectionNumber MaskerBNumber() => maskerBTrack.number;

		public double GetTargetLevels() => targetLevel;

		public double GetMaskerALevels() => maskerALevel;

		public double GetMaskerBLevels() => maskerBLevel;

		public double GetTargetSpatialOffset() => targetSpatialOffset;

		public double GetMaskerASpatialOffset() => maskerASpatialOffset;

		public double GetMaskerBSpatialOffset() => maskerBSpatialOffset;

		public SpatialReleaseTrackInfo GetTargetTrackInfo() => targetTrack;

		public SpatialReleaseTrackInfo GetTargetMaskerAInfo() => maskerATrack;

		public SpatialReleaseTrackInfo GetTargetMaskerBInfo() => maskerBTrack;

		private SpatialReleaseTrackInfo targetTrack;
		private SpatialReleaseTrackInfo maskerATrack;
		private SpatialReleaseTrackInfo maskerBTrack;
		/// <summary>
		/// Set by SetTrialInfo: true when a concrete value below MAX was passed and must be kept,
		/// false when MAX was passed and GenerateNewTrialInfo draws a fresh value every trial. All
		/// start false, so without SetTrialInfo every number and color is drawn anew.
		/// </summary>
		private bool targetTrackNumberRandom;
		private bool targetTrackColorRandom;
		private bool maskerATrackNumberRandom;
		private bool maskerATrackColorRandom;
		private bool maskerBTrackNumberRandom;
		private bool maskerBTrackColorRandom;

		/// <summary>
		/// Filled from each track's transforms during trial generation. If a track has no matching
		/// transform, the value from the previous trial remains.
		/// </summary>
		private double targetLevel, targetSpatialOffset;
		private double maskerALevel, maskerASpatialOffset;
		private double maskerBLevel, maskerBSpatialOffset;

		/// <summary>
		/// Passing MAX for an argument leaves that slot to be drawn on each trial; any other value
		/// stays fixed for every later trial.
		/// </summary>
		public void SetTrialInfo( SelectionNumber targetNumber, SelectionColor targetColor, SelectionNumber maskerANumber, SelectionColor maskerAColor, SelectionNumber maskerBNumber, SelectionColor maskerBColor )
		{
			targetTrack.number = targetNumber;
			targetTrack.color = targetColor;
			maskerATrack.number = maskerANumber;
			maskerATrack.color = maskerAColor;
			maskerBTrack.number = maskerBNumber;
			maskerBTrack.color = maskerBColor;
			targetTrackNumberRandom = (int)targetNumber < (int)SelectionNumber.MAX;
			targetTrackColorRandom = (int)targetColor < (int)SelectionColor.MAX;
			maskerATrackNumberRandom = (int)maskerANumber < (int)SelectionNumber.MAX;
			maskerATrackColorRandom = (int)maskerAColor < (int)SelectionColor.MAX;
			maskerBTrackNumberRandom = (int)maskerBNumber < (int)SelectionNumber.MAX;
			maskerBTrackColorRandom = (int)maskerBColor < (int)SelectionColor.MAX;
		}

		/// <summary>
		/// Fills all three tracks for one trial in this order: target identity from the target
		/// properties, levels and offsets from the transform lists, each masker's identity, and
		/// then the numbers and colors that SetTrialInfo did not fix.
		/// </summary>
		public void GenerateNewTrialInfo()
		{
			targetTrack.talker = Stimulus.TargetProperties.GetTalker();
			targetTrack.language = Stimulus.TargetProperties.GetTalkerLanguage();
			targetTrack.callsign = Stimulus.TargetProperties.GetCallsign();

			// The target transform set is used without a null check, while either masker transform
			// set may be null. A null set skips that track's level and offset update.
			var aTransforms = Stimulus.TargetProperties.GetTargetTransforms().Transforms;
			var bTransforms = Stimulus.MaskingTrackA.GetMaskerTransforms()?.Transforms;
			var cTransforms = Stimulus.MaskingTrackB.GetMaskerTransforms()?.Transforms;
			if( aTransforms != null )
			{
				for( var i = 0; i < aTransforms.Count; i++ )
				{
					// When a list holds several transforms of the same kind, the last one wins.
					if( aTransforms[ i ] is LevelRegulatorTransform levelRegulatorTransform ) { targetLevel = levelRegulatorTransform.StimulusLevel.GetStimulusLevel(); }
					else if( aTransforms[ i ] is SpatializationTransform spatializationTransform ) { targetSpatialOffset = spatializationTransform.SpatialOffset.GetOffset(); }
				}
			}

			if( bTransforms != null )
			{
				for( var i = 0; i < bTransforms.Count; i++ )
				{
					if( bTransforms[ i ] is LevelRegulatorTransform levelRegulatorTransform ) { maskerALevel = levelRegulatorTransform.StimulusLevel.GetStimulusLevel(); }
					else if( bTransforms[ i ] is SpatializationTransform spatializationTransform ) { maskerASpatialOffset = spatializationTransform.SpatialOffset.GetOffset(); }
				}
			}

			if( cTransforms != null )
			{
				for( var i = 0; i < cTransforms.Count; i++ )
				{
					if( cTransforms[ i ] is LevelRegulatorTransform levelRegulatorTransform ) { maskerBLevel = levelRegulatorTransform.StimulusLevel.GetStimulusLevel(); }
					else if( cTransforms[ i ] is SpatializationTransform spatializationTransform ) { maskerBSpatialOffset = spatializationTransform.SpatialOffset.GetOffset(); }
				}
			}

			// Masker A is resolved before masker B, and each generator is given the target
			// properties and the other masker's properties.
			maskerATrack.enabled = Stimulus.MaskingTrackA.GetEnabled();
			maskerATrack.talker = Stimulus.MaskingTrackA.GenerateTalker( Stimulus.TargetProperties, Stimulus.MaskingTrackB );
			maskerATrack.language = Stimulus.MaskingTrackA.GetTalkerLanguage();
			maskerATrack.callsign = Stimulus.MaskingTrackA.GenerateCallsign( Stimulus.TargetProperties, Stimulus.MaskingTrackB );

			maskerBTrack.enabled = Stimulus.MaskingTrackB.GetEnabled();
			maskerBTrack.talker = Stimulus.MaskingTrackB.GenerateTalker( Stimulus.TargetProperties, Stimulus.MaskingTrackA );
			maskerBTrack.language = Stimulus.MaskingTrackB.GetTalkerLanguage();
			maskerBTrack.callsign = Stimulus.MaskingTrackB.GenerateCallsign( Stimulus.TargetProperties, Stimulus.MaskingTrackA );

			// Unfixed slots are drawn independently through CustomRandom with MAX as the upper
			// argument, so nothing stops the target and the maskers from sharing a number or
			// color.
			if( !targetTrackNumberRandom ) { targetTrack.number = (SelectionNumber)CustomRandom.Next( 0, (int)SelectionNumber.MAX ); }
			if( !targetTrackColorRandom ) { targetTrack.color = (SelectionColor)CustomRandom.Next( 0, (int)SelectionColor.MAX ); }
			if( !maskerATrackNumberRandom ) { maskerATrack.number = (SelectionNumber)CustomRandom.Next( 0, (int)SelectionNumber.MAX ); }
			if( !maskerATrackColorRandom ) { maskerATrack.color = (SelectionColor)CustomRandom.Next( 0, (int)SelectionColor.MAX ); }
			if( !maskerBTrackNumberRandom ) { maskerBTrack.number = (SelectionNumber)CustomRandom.Next( 0, (int)SelectionNumber.MAX ); }
			if( !maskerBTrackColorRandom ) { maskerBTrack.color = (SelectionColor)CustomRandom.Next( 0, (int)SelectionColor.MAX ); }
		}
	}

	[PropertyChoiceTitle( "CRM Spatial Release Pipes", "CRMSpatialReleasePipes", ChoiceRenderingModifier.None )]
	public class SpatialReleasePipesStimulus : StimulusBase, ISpatialReleaseLanguageUser
	{
		[AppendSelection( typeof( TargetCRMPipesTrack ) )]
		public ITargetPipesTrack TargetProperties { get; set; }

		[AppendSelection( typeof( MaskingPipesTrack ), typeof( DisabledMaskingTrack ) )]
		[PropertyGroupTitle( "Masking Track 1" )]
		public IMaskingPipesTrack MaskingTrackA { get; set; }

		[AppendSelection( typeof( MaskingPipesTrack ), typeof( DisabledMaskingTrack ) )]
		[PropertyGroupTitle( "Masking Track 2" )]
		public IMaskingPipesTrack MaskingTrackB { get; set; }

		/// <summary>
		/// Each call returns a new renderer bound to this stimulus.
		/// </summary>
		public override SoundBase ConstructSound()
		{
			return new SpatialReleasePipesRenderer( this );
		}

		/// <summary>
		/// Checks only the languages some track uses, and each of those needs every talker archive.
		/// </summary>
		public override bool GetHasRequiredModules()
		{
			for( var language = TalkerLanguage.English; language < TalkerLanguage.MAX; language++ )
			{
				if( GetUsesLanguage( language ) && !SpatialReleaseLibrary.Instance.GetCRMAvailable( language ) ) { return false; }
			}

			return true;
		}

		public override bool HasLevelRegulation()
		{
			// && binds tighter than ||, so this is true when the base reports level regulation or
			// when all three tracks do.
			return base.HasLevelRegulation() ||
				   TargetProperties.HasLevelRegulation() && MaskingTrackA.HasLevelRegulation() && MaskingTrackB.HasLevelRegulation();
		}

		public bool GetUsesLanguage( TalkerLanguage language )
		{
			// Tracks left null are skipped instead of dereferenced.
			return ( TargetProperties != null && TargetProperties.GetTalkerLanguage() == language ) ||
					( MaskingTrackA != null && MaskingTrackA.GetTalkerLanguage() == language ) ||
					( MaskingTrackB != null && MaskingTrackB.GetTalkerLanguage() == language );
		}
	}
}
