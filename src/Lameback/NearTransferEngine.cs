/*
 * Runs the near-transfer n-back assessment on top of LameBackBase. It builds an
 * AlgorithmNearTransfer from the stage info, then picks stimuli, the neutral stimulus and tutorial
 * sprites by that algorithm's StimulusSet; an unrecognized set logs an error and falls back to
 * Animals. InitiateGame creates the JSON trial log, LogTrial writes one record per trial and keeps
 * per-level tallies, and GetSessionFinishedText closes the log, so calls must come in that order.
 * The two audio sets change the tutorial text and slide mode, and the letter set is filled at run
 * time from a shared letter library. Every member that reads NTAlgorithm needs algorithm to be an
 * AlgorithmNearTransfer.
 */
namespace Lameback
{

    using System;
    using System.Collections.Generic;
    using UnityEngine;

    using RALNOFEN.Scripting;
    using RALNOFEN.Audio;

    using Stimuli;
    using Stimuli.LetterNumber;
    using DorbeDex.Assessments;

    public class NearTransferEngine : LameBackBase
    {
        /// <summary>
        /// Format for the n-level info on tutorial slides, set by SetTutorialStimFormat to the
        /// audio or visual tutorial text. It gets the n value as argument 0 and a per-slide config
        /// text as argument 1.
        /// </summary>
        private string nearTransferTutorialNBackInfoFormat = "";

        [Header("Stimulus Sets")]
        [SerializeField] private SpriteStimulusSet nearTransferStimulusSetA;
        [SerializeField] private SpriteStimulusSet nearTransferStimulusSetB;
        [SerializeField] private SpriteStimulusSet nearTransferStimulusSetC;
        [SerializeField] private AudioStimulusSet nearTransferStimulusSetD;
        /// <summary>
        /// AddAudioLetterStimuli appends letter stimuli to this set at run time and replaces its
        /// neutral stimulus.
        /// </summary>
        [SerializeField] private AudioLetterStimulusSet nearTransferStimulusSetE;
        /// <summary>
        /// audioSprite is the image given to each generated letter stimulus; blankStimSprite goes
        /// on the generated neutral one.
        /// </summary>
        [SerializeField] private Sprite audioSprite;
        [SerializeField] private Sprite blankStimSprite;

        [Header("Stimulus Sprites")]
        [SerializeField] private Sprite[] tutorialSpritesSetA = new Sprite[5];
        [SerializeField] private Sprite[] tutorialSpritesSetB = new Sprite[5];
        [SerializeField] private Sprite[] tutorialSpritesSetC = new Sprite[5];
        [SerializeField] private Sprite[] tutorialSpritesSetD = new Sprite[5];
        [SerializeField] private Sprite[] tutorialSpritesSetE = new Sprite[5];

        [Header("Unique Tutorial Slide Prefabs")]
        [SerializeField] protected GameObject tutorialSlideInfographic;

        /// <summary>
        /// Created in InitiateGame, written by LogTrial and closed in GetSessionFinishedText.
        /// </summary>
        public GeneralPartLog trialLog;

        /// <summary>
        /// Both maps are keyed by the algorithm's current n-level. The first counts correct target
        /// trials; the second counts those plus every incorrect trial. Example at level 2: a
        /// correct target, a wrong non-target and a correct non-target leave 1 and 2.
        /// </summary>
        private Dictionary<int, int> hitsForEachNLevel;
        private Dictionary<int, int> hitsFAMissesForEachNLevel;
        /// <summary>
        /// Starts at 0 and only rises, holding the largest level seen by LogTrial.
        /// </summary>
        private int highestNLevel;

        /// <summary>
        /// returns scene where assessment is returned after being completed
        /// </summary>
        protected override string ReturnScene
        {
            get { return "Scenes/Assessments/AssessmentRoot"; }
        }

        /// <summary>
        /// The as-cast gives null when algorithm is another type, and the members below would then
        /// throw NullReferenceException.
        /// </summary>
        private AlgorithmNearTransfer NTAlgorithm { get { return this.algorithm as AlgorithmNearTransfer; } }

        protected override bool CheckSessionFinished()
        {
            return this.NTAlgorithm.NearTransferDone;
        }

        protected override AlgorithmBase GetAlgorithm()
        {
            // Sets the inherited algorithmType as a side effect before the algorithm is built.
            algorithmType = AlgorithmType.NearTransfer;

            // Passes selected stage fields one by one, and also the whole stage info and script
            // context.
            return new AlgorithmNearTransfer(this.baseStageInfo.StimSet,
                                            this.baseStageInfo.ThresholdToAdvance,
                                            this.baseStageInfo.ProgressCutoff,
                                            this.baseStageInfo.BlockProgressCutoff,
                                            this.baseStageInfo.MinNLevel,
                                            this.baseStageInfo.MaxNLevel,
                                            this.baseStageInfo.TrialPerLevelAmount,
                                            this.baseStageInfo.PracticeTrialBatchSize, 
                                            this.baseStageInfo,
                                            this.scriptContext);
        }


        protected override void InitiateGame()
        {
            // The log is named "NearTransfer" and starts with the serialized stage info and script
            // context; LogTrial expects it to exist.
            this.trialLog = LogManager.CreateGeneralLog("NearTransfer",
                                                        this.baseStageInfo.Serialize(),
                                                        this.scriptContext.Serialize(),
                                                        null,
                                                        false);
        }

        protected override void LogSummaryLineNBack(NBackStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            // Reads this engine's own fields, not the parameters of the same names, and leaves the
            // summary to the algorithm.
            this.NTAlgorithm.LogBlockSummaryNBack(this.baseStageInfo, this.scriptContext);
        }

        protected override void LogTrial(int blockNumber, int trialNumber, bool trialCorrect, StimulusType stimType,
                                        int stimValue, string name)
        {
            // Both dictionaries are created lazily on the first logged trial.
            if (hitsForEachNLevel == null)
            {
                hitsForEachNLevel = new Dictionary<int, int>();
            }

            if (hitsFAMissesForEachNLevel == null)
            {
                hitsFAMissesForEachNLevel = new Dictionary<int, int>();
            }

            // This is initialized to 0 if it has not been created yet
            if (!hitsForEachNLevel.ContainsKey(this.algorithm.CurrentLevel))
            {
                // Seeding a new level with 0 lets the += below run without a KeyNotFoundException
                // on that level's first trial.
                hitsForEachNLevel[this.algorithm.CurrentLevel] = 0;
            }

            // This is initialized to 0 if it has not been created yet
            if (!hitsFAMissesForEachNLevel.ContainsKey(this.algorithm.CurrentLevel))
            {
                hitsFAMissesForEachNLevel[this.algorithm.CurrentLevel] = 0;
            }

            // Since dictionaries only keep track of the small set of levels that were done, we need to keep track
            // of the maximum level that could have been reached seperatly since the number of hitsForEachNLevel.Count would not be accurate
            this.highestNLevel = Mathf.Max(this.highestNLevel, this.algorithm.CurrentLevel);

            // Increment present hits per level if it was a hit
            if (trialCorrect && stimType == StimulusType.Target)
            {
                // A correct target is a hit and counts in both tallies.
                hitsForEachNLevel[this.algorithm.CurrentLevel] += 1;
                hitsFAMissesForEachNLevel[this.algorithm.CurrentLevel] += 1;
            }
            // Increment present FA / Misses per level if it was a FA / Miss
            else if (!trialCorrect)
            {
                // Any incorrect trial, target or not, counts only in the combined tally; a correct
                // non-target counts in neither.
                hitsFAMissesForEachNLevel[this.algorithm.CurrentLevel] += 1;
            }

            // The block value comes from the algorithm's BlockCounter, not the blockNumber
            // argument. timed_out is true when responseTime is -1, and the three time values are
            // the base class's fields for this trial.
            this.trialLog.LogJsonObject(
              new LightJson.JsonObject()
                .Add("block", this.algorithm.BlockCounter)
                .Add("trial", trialNumber)
                .Add("n_level", this.algorithm.CurrentLevel)
                .Add("is_correct", trialCorrect)
                .Add("stim_type", stimType.ToString())
                .Add("image", NearTransferStimManager.GetStimulusName(this.NTAlgorithm.StimulusSet,
                                                                      (StimulusImage)stimValue, name))
                .Add("timed_out", (responseTime == -1))
                .Add("presentation_time", revealTime)
                .Add("response_time", responseTime)
                .Add("expire_time", timeOutTime)
                );
        }

        protected override IEnumerable<nBackStimulus> GetStimuli()
        {
            switch (this.NTAlgorithm.StimulusSet)
            {
                // An unknown set logs an error and then takes the Animals branch through goto
                // case.
                default:
                    Debug.LogError("Unsupported NearTransferSet: " + this.NTAlgorithm.StimulusSet);
                    goto case NearTransferSet.Animals;
                case NearTransferSet.Animals:
                    return this.nearTransferStimulusSetA.stimuli;
                case NearTransferSet.FruitsAndVeggies:
                    return this.nearTransferStimulusSetB.stimuli;
                case NearTransferSet.Vehicles:
                    return this.nearTransferStimulusSetC.stimuli;
                case NearTransferSet.AudioTones:
                    return this.nearTransferStimulusSetD.stimuli;
                case NearTransferSet.AudioLetters:
                    // Check if audio library is available
                    if (!LetterNumberLibrary.Instance.GetLetterNumberAudioAvailable())
                    {
                        // Without the letter audio, set E is returned as it stands, with no
                        // letters added.
                        Debug.LogError("No audio letter stimuli are available.");
                        return this.nearTransferStimulusSetE.stimuli;
                    }
                    // Each call appends 26 more letters to the same list and replaces the set's
                    // neutral stimulus.
                    AddAudioLetterStimuli(this.nearTransferStimulusSetE);
                    return this.nearTransferStimulusSetE.stimuli;
            }
        }

        protected override nBackStimulus GetNeutralStimulus()
        {
            // Uses the same set mapping and Animals fallback as GetStimuli.
            switch (this.NTAlgorithm.StimulusSet)
            {
                default:
                    Debug.LogError("Unsupported NearTransferSet: " + this.NTAlgorithm.StimulusSet);
                    goto case NearTransferSet.Animals;
                case NearTransferSet.Animals:
                    return this.nearTransferStimulusSetA.neutralStimulus;
                case NearTransferSet.FruitsAndVeggies:
                    return this.nearTransferStimulusSetB.neutralStimulus;
                case NearTransferSet.Vehicles:
                    return this.nearTransferStimulusSetC.neutralStimulus;
                case NearTransferSet.AudioTones:
                    return this.nearTransferStimulusSetD.neutralStimulus;
                case NearTransferSet.AudioLetters:
                    // After GetStimuli has added letters, this is the neutral stimulus created
                    // there with the blank sprite and null audio.
                    return this.nearTransferStimulusSetE.neutralStimulus;
            }
        }

        /// <summary>
        /// Creates and adds audio stimuli containing letters A-Z.
        /// </summary>
        protected void AddAudioLetterStimuli(AudioLetterStimulusSet letterStimSet)
        {
            // Runs over the 26 capital letters 'A' through 'Z' inclusive.
            for (char letter = 'A'; letter <= 'Z'; letter++)
            {
                // Each stimulus is named by its letter and uses the library's male track for that
                // letter, normalized to the stage's AudioSoundLevel, with audioSprite as its
                // image.
                AudioLetterStimulus letterStim = new AudioLetterStimulus(
                    letter.ToString(),
                    LetterNumberLibrary.Instance
                        .GetLetterNumberTrack(letter, LetterNumberGender.Male, false)
                        .Normalize(this.baseStageInfo.AudioSoundLevel, true),
                    this.audioSprite,
                    0
                    );

                // Appended, so entries already in the list stay.
                letterStimSet.stimuli.Add(letterStim);
            }

            // Create Neutral stimulus
            letterStimSet.neutralStimulus = new AudioLetterStimulus("Neutral", null,
                this.blankStimSprite, 0);
        }

        /// <summary>
        /// Provides and scales sprite/audio sets to single-sprite tutorial slide sprites,
        /// then returns the tutorial slide controllers.
        /// </summary>
        protected override TutorialSlideController[] GetTutorialSlides()
        {
            Sprite[] tutorialSprites = null;

            switch (this.NTAlgorithm.StimulusSet)
            {
                case NearTransferSet.Animals:
                    tutorialSprites = this.tutorialSpritesSetA;
                    break;
                case NearTransferSet.FruitsAndVeggies:
                    tutorialSprites = this.tutorialSpritesSetB;
                    break;
                case NearTransferSet.Vehicles:
                    tutorialSprites = this.tutorialSpritesSetC;
                    break;
                case NearTransferSet.AudioTones:
                    tutorialSprites = this.tutorialSpritesSetD;
                    break;
                case NearTransferSet.AudioLetters:
                    tutorialSprites = this.tutorialSpritesSetE;
                    break;
                default:
                    Debug.LogError("Unsupported NearTransferSet: " + this.NTAlgorithm.StimulusSet);
                    // An unknown set logs an error and uses the Animals tutorial sprites.
                    goto case NearTransferSet.Animals;
            }

            // Must run before the String.Format calls below, which read the format it sets.
            SetTutorialStimFormat();

            GameObject baseStimulusSlide = null;
            // Also passed to each later slide, so all slides share the audio or visual mode.
            bool usingAudio = UsingAudioStimuli();
            if (usingAudio)
            {
                // The first slide shows the array with no position highlighted. AudioTones gets
                // the tone info text; AudioLetters gets the letter info text.
                baseStimulusSlide = this.PrepareTextAndImagePanelSlide(tutorialSprites,
                new bool[] { false, false, false, false, false }, true,
                this.configuration.NBackLevelOneNameText,
                this.configuration.NBackLevelOneTitleText,
                this.NTAlgorithm.StimulusSet == NearTransferSet.AudioTones ? this.configuration.NBackAudioLevelOneInfoText1 : this.configuration.NBackAudioLetterLevelOneInfoText1,
                this.configuration.NBackAudioLevelOneInfoText2);
            }
            else
            {
                baseStimulusSlide = this.PrepareTextAndImagePanelSlide(tutorialSprites,
                new bool[] { false, false, false, false, false }, false,
                this.configuration.NBackLevelOneNameText,
                this.configuration.NBackLevelOneTitleText,
                this.configuration.NBackVisualLevelOneInfoText1,
                this.configuration.NBackVisualLevelOneInfoText2);
            }

            // Text slide
            GameObject textSlide = UnityEngine.Object.Instantiate(this.tutorialSlideInfographic, this.gameObject.transform);
            // GetComponent returns null if the prefab lacks this component, and the next call
            // would then throw.
            TutorialSlideInfoGraphicText slideText = textSlide.GetComponent<TutorialSlideInfoGraphicText>();
            slideText.InitializeLocalizedText(
                this.configuration.NBackTutorialInfographicInstructionsText,
                this.configuration.NBackTutorialInfographicNLevelTooltipTopText,
                this.configuration.NBackTutorialInfographicStatusText,
                this.configuration.NBackTutorialInfographicNLevelTooltipLeftText,
                this.configuration.NBackTutorialInfographicCurrentNBackText);
            // The slide GameObject's name is set from a config text.
            textSlide.name = this.configuration.NBackLevelOneSlideTwoText;

            // Generate target and non-target match slides in n-of-2 sequence
            GameObject target1of2Slide = this.PrepareTextAndImagePanelSlide(
                new Sprite[] { tutorialSprites[0], tutorialSprites[0], tutorialSprites[1],
                    tutorialSprites[2], tutorialSprites[3] },
                new bool[] { false, true, false, false, false }, usingAudio,
                this.configuration.NBackLevelOneSlideThreeNameText,
                this.configuration.NBackLevelOneSlideThreeTitleText,
                String.Format(this.nearTransferTutorialNBackInfoFormat, 1, this.configuration.NBackLevelOneSlideThreeInfoText1),
                "");

            // Sprites 0,1,0,2,3 with position 2 highlighted: it repeats the sprite 2 steps back,
            // so the text is formatted with n = 2.
            GameObject lure1of2slide = this.PrepareTextAndImagePanelSlide(
                new Sprite[] { tutorialSprites[0], tutorialSprites[1], tutorialSprites[0],
                    tutorialSprites[2], tutorialSprites[3] },
                new bool[] { false, false, true, false, false }, usingAudio,
                this.configuration.NBackLevelTwoNameText,
                this.configuration.NBackLevelTwoTitleText,
                String.Format(this.nearTransferTutorialNBackInfoFormat, 2, this.configuration.NBackLevelTwoInfoText1),
                "");

            // Sprites 0,1,2,0,3 with position 3 highlighted: it repeats the sprite 3 steps back,
            // so the text is formatted with n = 3. This is the only one of these slides with a
            // second info text.
            GameObject target2of3slide = this.PrepareTextAndImagePanelSlide(
                new Sprite[] { tutorialSprites[0], tutorialSprites[1], tutorialSprites[2],
                    tutorialSprites[0], tutorialSprites[3] },
                new bool[] { false, false, false, true, false }, usingAudio,
                this.configuration.NBackLevelThreeNameText,
                this.configuration.NBackLevelThreeTitleText,
                String.Format(this.nearTransferTutorialNBackInfoFormat, 3, this.configuration.NBackLevelThreeInfoText1),
                this.configuration.NBackLevelThreeInfoText2);

            // Three controllers in order: the first groups the intro, infographic and n = 1
            // slides, and the second and third hold one slide each.
            return new TutorialSlideController[3] {
                // First tutorial slide
                new TutorialSlideController(
                    new GameObject[3] {
                        baseStimulusSlide,
                        textSlide,
                        target1of2Slide
                    }, 0, null),

                // Second tutorial slide
                new TutorialSlideController(
                    new GameObject[1] {
                        lure1of2slide
                    }, 0, null),

                // Third tutorial slide
                new TutorialSlideController(
                    new GameObject[1] {
                        target2of3slide
                    }, 0, null),
            };
        }

        protected void SetTutorialStimFormat()
        {
            // Audio sets get the audio tutorial text; all others get the visual one.
            if (UsingAudioStimuli())
                this.nearTransferTutorialNBackInfoFormat = this.configuration.NBackAudioTutorialText;            
            else
                this.nearTransferTutorialNBackInfoFormat = this.configuration.NBackVisualTutorialText;            
        }

        protected bool UsingAudioStimuli()
        {
            // True only for AudioTones and AudioLetters.
            return (this.NTAlgorithm.StimulusSet == NearTransferSet.AudioTones || this.NTAlgorithm.StimulusSet == NearTransferSet.AudioLetters);
        }

        protected override string GetContinueText(int remainingSecs) 
        {
            // Picks one of four texts by firstRun and tutorial mode; the last branch covers a
            // repeat run in tutorial mode. In each text {R} becomes the remaining seconds and {A}
            // the current level, so with 10 seconds at level 3 the text "{R}s, level {A}" reads
            // "10s, level 3".
            bool isTutorialMode = this.NTAlgorithm.TutorialMode;
            if (!firstRun && !isTutorialMode)
            {
                return this.configuration.NBackFinishedText.Replace("{R}", remainingSecs.ToString()).Replace("{A}", this.algorithm.CurrentLevel.ToString());
            }
            else if (firstRun && !isTutorialMode)
            {
                return this.configuration.NBackFinishedFirstRunText.Replace("{R}", remainingSecs.ToString()).Replace("{A}", this.algorithm.CurrentLevel.ToString());
            }
            else if (firstRun && isTutorialMode)
            {
                return this.configuration.NBackFinishedTutorialText.Replace("{R}", remainingSecs.ToString()).Replace("{A}", this.algorithm.CurrentLevel.ToString());
            }
            else
            {
                return this.configuration.NBackFinishedDefaultText.Replace("{R}", remainingSecs.ToString()).Replace("{A}", this.algorithm.CurrentLevel.ToString());
            }
        }

        protected override string GetSessionFinishedText() {
            // Closes the trial log first, so no trial should be logged after this call.
            this.trialLog.CloseFile(true);
            // With ShowScore on, {A} becomes the current level; otherwise a fixed text without the
            // score is returned.
            if (this.baseStageInfo.ShowScore) {
                return this.configuration.NBackFinishedSessionText.Replace("{A}", this.algorithm.CurrentLevel.ToString());
            }
            return this.configuration.NBackFinishedSessionTextNoScore;
        }
    }
}
