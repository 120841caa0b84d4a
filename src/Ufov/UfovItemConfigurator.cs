/*
 * Turns each dataset trial into two render settings, one for the stimulus phase and one for the
 * response phase. Configure stores the config and creates both objects. UpdateConfiguration then
 * runs once per trial: it asks the dataset for the next trial based on whether the previous one
 * was correct, steps the fixation and mask durations, and fills Stim and Resp with identical
 * sprites, timings and pixel sizes. A null trial from the dataset sets both to null. Sizes are
 * given in degrees of visual angle and converted to pixels from the screen resolution, physical
 * display size and viewing distance.
 */
using System;
using Algorithm;
using Algorithm.ValueSource;
using TaskCore;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace Ufov
{
    public class UfovItemConfigurator : ITaskItemConfigurator
    {
        private UfovItemConfiguratorConfig Config;
        
        private UfovDatasetItem _trial;
        public UfovDatasetItem Trial => _trial;
        private int _currentFixationDurationMs;
        private int _currentMaskDurationMs;

        public UfovItemConfig Stim { get; protected set; }
        public UfovItemConfig Resp { get; protected set; }

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
	        Config = config as UfovItemConfiguratorConfig;
            CreateConfigs();
            return this;
        }

        protected virtual void CreateConfigs()
        {
	        if (Stim == null) Stim = new UfovItemConfig();
	        if (Resp == null) Resp = new UfovItemConfig();
        }

        public virtual void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
        {
	        // With no previous result, as on the first trial, the dataset is told the previous
	        // trial was correct.
	        var isCorrect = true;
	        var p = configuratorParams as GeneralTaskItemConfiguratorParams;
	        // This can be null if it's the first trial.
	        if (p?.trialResult != null)
	        {
		        isCorrect = (p.trialResult as UfovTaskTrialResult).isCorrect;
		        
	        }
            var nextTrial = NextTrial(isCorrect);
            SetTrialByAdaptiveDifficulty(nextTrial);
            // Stepped here so both phases of one trial share the same fixation and mask durations,
            // which may still change between trials.
            _currentFixationDurationMs = (int) Config.fixationDuration.Step();
            _currentMaskDurationMs = (int) Config.maskDuration.Step();
            SetStim();
            SetResponses();
        }

        protected UfovDatasetItem NextTrial(bool previousTrialCorrect)
        {
	        return Config.dataset.NextTrial(previousTrialCorrect);
        }

        protected virtual void SetTrialByAdaptiveDifficulty(UfovDatasetItem nextTrial)
        {
            _trial = nextTrial;
        }

        protected virtual void SetStim()
        {
	        if (_trial == null)
	        {
		        Stim = null;
		        return;
	        }

			SetSprites(_trial.focusIndex, Stim);
			
			SetStimRespParams(Stim);
        }

        private void SetStimRespParams(UfovItemConfig config)
        {
	        config.targetSpokeNumber = _trial.targetSpokeNumber;
	        // The target slot is fixed at 2 for every trial; only the spoke varies.
	        config.targetSlotNumber = 2;

	        config.fixationDuration = _currentFixationDurationMs;
	        config.stimulusDuration = _trial.presentationDurationMs;
	        config.maskDuration = _currentMaskDurationMs;

	        // Sizing
	        config.circularFieldDiameterPixels = PixelsPerVisualAngle(Config.sizingConfig.circularFieldRadius) * 2f;
	        config.circleFitsScreenSize = Config.sizingConfig.circleFitsScreenSize;
	        config.circleResizePadding = Config.sizingConfig.circleResizePadding;
	        config.targetSizePixels = PixelsPerVisualAngle(Config.sizingConfig.targetSize);
	        config.distractorSizePixels = PixelsPerVisualAngle(Config.sizingConfig.distractorSize);
	        config.centralStimulusSizePixels = PixelsPerVisualAngle(Config.sizingConfig.centralStimulusSize);
	        config.distractor1EccentricityPixels = PixelsPerVisualAngle(Config.sizingConfig.distractor1Eccentricity);
	        config.distractor2EccentricityPixels = PixelsPerVisualAngle(Config.sizingConfig.distractor2Eccentricity);
	        config.distractor3EccentricityPixels = PixelsPerVisualAngle(Config.sizingConfig.distractor3Eccentricity);

	        config.enabledButtonOpacity = Config.enabledButtonOpacity;
	        config.disabledButtonOpacity = Config.disabledButtonOpacity;

	        config.enableFacePractice = Config.enableFacePractice;
	        config.enableStarPractice = Config.enableStarPractice;
        }

        private void SetSizing()
        {
        }
        
         private void SetSprites(int focusSpriteIndex, UfovItemConfig config)
        {
            // Only the focus sprite depends on the trial; the others use fixed indices into the
            // stimulus set.
            config.focusSprite = Config.stimulusSet.GetFocus(focusSpriteIndex);
            config.responseRegisteredSprite = Config.stimulusSet.GetResponseRegistered(0);
            config.correctSprite = Config.stimulusSet.GetCorrect(0);
            config.incorrectSprite = Config.stimulusSet.GetIncorrect(1);
            config.targetSprite = Config.stimulusSet.GetTarget(0);
            config.distractorSprite = Config.stimulusSet.GetDistractor(0);
            config.querySprite = Config.stimulusSet.GetQuery(0);
            config.maskSprite = Config.stimulusSet.GetMask(0);
            config.fieldSprite = Config.stimulusSet.GetField(0);

            // Reading Value creates the spokes view on first use and returns that same instance
            // afterwards, so Stim and Resp share one view for the configurator's lifetime.
            config.sharedView = sharedView.Value;
        }
         
        /// <summary>
        /// Lazily created view shared by every config this configurator fills.
        /// </summary>
        private System.Lazy<UfovSpokesView> sharedView = new System.Lazy<UfovSpokesView>();
        protected virtual void SetResponses()
        {
            if (_trial == null)
	        {
		        Resp = null;
		        return;
	        }

			SetSprites(_trial.focusIndex, Resp);
			
			SetStimRespParams(Resp);
        }
        /// <summary>
        /// Converts an angle in degrees to pixels. It uses the display's pixels per centimetre
        /// along the diagonal, which assumes equal density on both axes, and the size of one degree
        /// at the viewing distance. Example: 1920x1080 pixels on a 16x9 inch display gives 2202.9 /
        /// 46.63 ≈ 47.2 px/cm. At 57 cm one degree spans 57·tan(1°) ≈ 0.995 cm, so about 47 px per
        /// degree, and 2 degrees come to about 94 px.
        /// </summary>
        private float PixelsPerVisualAngle(float radius)
        {
            var physicalWidthInches = Config.sizingConfig.physicalWidth;
            var physicalHeightInches = Config.sizingConfig.physicalHeight;
            // Read on every call, so sizes follow the resolution at the time of each trial.
            float displayPixelsWidth = Screen.width;
            float displayPixelsHeight = Screen.height;
            var viewingDistanceCentimeters = Config.sizingConfig.viewingDistance; // in centimetres
            var visualAngleInDegrees = radius; // in degrees

	        double displayDiagonalPixels = Math.Sqrt(displayPixelsWidth * displayPixelsWidth + displayPixelsHeight * displayPixelsHeight);
	        double displayDiagonalCentimeters = Math.Sqrt(physicalWidthInches * physicalWidthInches + physicalHeightInches * physicalHeightInches) * 2.54;
	        double pixelsPerCentimeter = displayDiagonalPixels / displayDiagonalCentimeters;

	        double oneDegreeInCentimeters = viewingDistanceCentimeters * Math.Tan(Math.PI / 180);
	        double pixelsPerDegree = pixelsPerCentimeter * oneDegreeInCentimeters;

	        return (float)(visualAngleInDegrees * pixelsPerDegree);
        }
    }

    /// <summary>
    /// Settings handed over from the builder; the duration fields are value sources stepped once
    /// per trial.
    /// </summary>
    public class UfovItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public UfovDataset dataset;
        public UfovStimulusSet stimulusSet;
        public IValueSource fixationDuration;
        public IValueSource maskDuration;
	    public UfovSizingConfig sizingConfig;
        public double enabledButtonOpacity;
        public double disabledButtonOpacity;
        public bool enableFacePractice;
        public bool enableStarPractice;
    }

    /// <summary>
    /// Filled for each trial by UfovItemConfigurator; the pixel fields hold the converted sizes.
    /// </summary>
    public class UfovItemConfig
    {
        public Sprite focusSprite;
		public Sprite responseRegisteredSprite;
		public Sprite correctSprite;
		public Sprite incorrectSprite;
		public Sprite targetSprite;
		public Sprite distractorSprite;
		public Sprite querySprite;
		public Sprite maskSprite;
		public Sprite fieldSprite;

		public int targetSpokeNumber;
		public int targetSlotNumber;

		public float fixationDuration;
		public float stimulusDuration;
		public float maskDuration;

		public double enabledButtonOpacity;
        public double disabledButtonOpacity;
        public bool enableStarPractice;
        public bool enableFacePractice;
        public UfovSpokesView sharedView;

        // Sizingconfig
        public int[] circularFieldColor = new int[] { 128, 128, 128 };
	    public int[] stimuliColor = new int[] { 255, 255, 255 };
	    public int[] backgroundColor = new int[] { 0, 0, 0 };
	    public float circularFieldRadius;
	    public float targetSize;
	    public float distractorSize;
	    public float centralStimulusSize;
	    public float distractor1Eccentricity;
	    public float distractor2Eccentricity;
	    public float distractor3Eccentricity;
	    
	    public float degreesPerPixel;
	    public float circularFieldDiameterPixels;
	    public bool circleFitsScreenSize;
	    public float circleResizePadding;
	    public float targetSizePixels;
	    public float distractorSizePixels;
	    public float centralStimulusSizePixels;
	    public float distractor1EccentricityPixels;
	    public float distractor2EccentricityPixels;
	    public float distractor3EccentricityPixels;
    }
}
