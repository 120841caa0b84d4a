using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Panels;
using RALNOFEN.Utility;
using Stimuli;
using UnityEngine;
using UnityEngine.UI;

namespace Lameback
{
    /// <summary>
    /// The n-back game, the panel of an "nBackTask" stage. BeginTask runs its session: the
    /// tutorial slides of a level before its first block, then blocks of trials from the
    /// algorithm. A trial shows a stimulus for stimulusDuration seconds of its trialDuration;
    /// pressing MATCH while it runs answers that it is the same as the one n back. After each
    /// block the level moves and a break (breakDuration, or until continue is pressed) follows;
    /// once the algorithm says the session is finished the end screen shows, and its continue
    /// button moves the battery on. Slow mode doubles the trial times.
    /// </summary>
    public abstract class LameBackBase : ModePanel
    {
        [SerializeField] protected LameBackTextConfiguration configuration;

        [Header("Game")]
        [SerializeField] protected NBackStimulusDisplay stimulusDisplay;
        [SerializeField] protected Button matchButton;
        [SerializeField] protected Text levelText;
        [SerializeField] protected Text messageText;
        [SerializeField] protected Button continueButton;
        [SerializeField] protected Button tutorialNextButton;

        [Header("Tutorial Slide Prefabs")]
        [SerializeField] protected TutorialSlideTextAndImagePanel tutorialSlideTextAndImagePanelPrefab;

        [Header("Timing (seconds)")]
        [SerializeField] protected float stimulusDuration = 2f;
        [SerializeField] protected float trialDuration = 2.5f;
        [SerializeField] protected float breakDuration = 30f;

        protected NBackStageInfo baseStageInfo;
        protected GlobalRuntimeContext scriptContext;
        protected AlgorithmBase algorithm;
        protected AlgorithmType algorithmType;

        /// <summary>True until the first break is over.</summary>
        protected bool firstRun;

        /// <summary>
        /// Epoch times (ms) of the current trial: when its stimulus showed, when MATCH was pressed
        /// (-1 while not) and when it ends.
        /// </summary>
        protected double revealTime;
        protected double responseTime = -1;
        protected double timeOutTime;

        private List<nBackStimulus> stimuli;
        private nBackStimulus neutralStimulus;
        private TutorialSlideController[] tutorialSlides;
        private bool trialRunning;
        private bool continued;

        /// <summary>The scene an assessment run outside a battery returns to.</summary>
        protected abstract string ReturnScene { get; }

        protected abstract AlgorithmBase GetAlgorithm();

        /// <summary>Opens the session's logs.</summary>
        protected abstract void InitiateGame();

        protected abstract bool CheckSessionFinished();

        protected abstract void LogTrial(int blockNumber, int trialNumber, bool trialCorrect, StimulusType stimType,
            int stimValue, string name);

        protected abstract void LogSummaryLineNBack(NBackStageInfo baseStageInfo, GlobalRuntimeContext scriptContext);

        protected abstract IEnumerable<nBackStimulus> GetStimuli();

        protected abstract nBackStimulus GetNeutralStimulus();

        /// <summary>The tutorial of each level, from level 1 on.</summary>
        protected abstract TutorialSlideController[] GetTutorialSlides();

        /// <summary>The break's text, with the seconds left of it.</summary>
        protected abstract string GetContinueText(int remainingSecs);

        protected abstract string GetSessionFinishedText();

        public void BeginTask(NBackStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            this.baseStageInfo = baseStageInfo;
            this.scriptContext = scriptContext;
            firstRun = true;
            algorithm = GetAlgorithm();
            InitiateGame();
            stimuli = GetStimuli().ToList();
            neutralStimulus = GetNeutralStimulus();
            tutorialSlides = GetTutorialSlides();

            matchButton.onClick.RemoveAllListeners();
            matchButton.onClick.AddListener(MatchPressed);
            continueButton.onClick.RemoveAllListeners();
            continueButton.onClick.AddListener(() => continued = true);
            ShowGame(false);
            ShowMessage(null);
            tutorialNextButton.gameObject.SetActive(false);

            StopAllCoroutines();
            StartCoroutine(RunSession());
        }

        /// <summary>
        /// A text-and-pictures tutorial slide, hidden under this panel: the pictures in a row, the
        /// highlighted ones on a coloured backing. The pictures of an audio set stand for its
        /// sounds, so its slides are made alike.
        /// </summary>
        protected GameObject PrepareTextAndImagePanelSlide(Sprite[] sprites, bool[] highlighted, bool usingAudio,
            string name, string title, string info1, string info2)
        {
            TutorialSlideTextAndImagePanel slide = Instantiate(tutorialSlideTextAndImagePanelPrefab, transform);
            slide.name = name;
            slide.Initialize(sprites, highlighted, title, info1, info2);
            slide.gameObject.SetActive(false);
            return slide.gameObject;
        }

        private IEnumerator RunSession()
        {
            var slidesShown = new HashSet<int>();
            while (true)
            {
                int level = algorithm.CurrentLevel;
                if (level >= 1 && level <= tutorialSlides.Length && slidesShown.Add(level))
                {
                    yield return ShowSlides(tutorialSlides[level - 1]);
                }

                yield return RunBlock(algorithm.NextBlock(stimuli.Count));
                algorithm.EndBlock();
                LogSummaryLineNBack(baseStageInfo, scriptContext);
                if (CheckSessionFinished()) break;

                yield return Break();
                firstRun = false;
            }

            ShowMessage(GetSessionFinishedText());
            continued = false;
            yield return new WaitUntil(() => continued);
            ShowMessage(null);
            BatteryManager.AdvanceBatteryStage();
        }

        private IEnumerator ShowSlides(TutorialSlideController slides)
        {
            bool done = false;
            tutorialNextButton.onClick.RemoveAllListeners();
            tutorialNextButton.onClick.AddListener(slides.Next);
            tutorialNextButton.gameObject.SetActive(true);
            slides.Begin(() => done = true);
            yield return new WaitUntil(() => done);
            tutorialNextButton.onClick.RemoveAllListeners();
            tutorialNextButton.gameObject.SetActive(false);
        }

        private IEnumerator RunBlock(List<NBackTrial> trials)
        {
            float slow = baseStageInfo.EnableSlowMode ? 2f : 1f;
            levelText.text = $"{configuration.NBackTutorialInfographicCurrentNBackText}: {algorithm.CurrentLevel}";
            ShowGame(true);
            for (int i = 0; i < trials.Count; i++)
            {
                nBackStimulus stimulus = stimuli[trials[i].stimulusIndex];
                revealTime = Epoch.Time;
                timeOutTime = revealTime + trialDuration * slow * 1000;
                responseTime = -1;
                stimulus.PresentWith(stimulusDisplay);
                matchButton.interactable = true;
                trialRunning = true;

                bool neutralShown = false;
                while (Epoch.Time < timeOutTime)
                {
                    if (!neutralShown && Epoch.Time >= revealTime + stimulusDuration * slow * 1000)
                    {
                        neutralStimulus?.PresentWith(stimulusDisplay);
                        neutralShown = true;
                    }
                    yield return null;
                }

                trialRunning = false;
                matchButton.interactable = false;
                bool correct = algorithm.AddResult(trials[i].type, responseTime != -1);
                LogTrial(algorithm.BlockCounter, i, correct, trials[i].type, stimulus.EnumValue, stimulus.Name);
            }
            ShowGame(false);
        }

        /// <summary>The break between blocks: its text counts down; continue ends it early.</summary>
        private IEnumerator Break()
        {
            continued = false;
            float end = Time.time + breakDuration;
            while (!continued && Time.time < end)
            {
                ShowMessage(GetContinueText(Mathf.CeilToInt(end - Time.time)));
                yield return null;
            }
            ShowMessage(null);
        }

        private void MatchPressed()
        {
            if (!trialRunning || responseTime != -1) return;
            responseTime = Epoch.Time;
            matchButton.interactable = false;
        }

        private void ShowGame(bool show)
        {
            stimulusDisplay.gameObject.SetActive(show);
            matchButton.gameObject.SetActive(show);
            levelText.gameObject.SetActive(show);
        }

        /// <summary>Shows the text with the continue button; null hides both.</summary>
        private void ShowMessage(string text)
        {
            messageText.text = text ?? "";
            messageText.gameObject.SetActive(text != null);
            continueButton.gameObject.SetActive(text != null);
        }

        public override void FocusAcquired()
        {
        }

        public override void FocusLost()
        {
        }
    }
}
