/*
 * Runs Corsi-style sequence trials on top of GeneralTask. DoPretrial resets the item counter and
 * calls PretrialDone after the timing config's itiDelay. NextTrial updates the item configurator
 * from the algorithm's sequence index and the last output and result, then configures the stimulus
 * and response views. In complex mode the task is the stimulus view's delegate, and it can pause
 * presentation after each item for its own sequenceDelegate until ResumePresentSequence is called.
 * EvaluateTrial scores the taps against the dataset's target sequence, and the logging region
 * feeds the loggers and the accumulator, including distractor counts set from outside.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;

using TaskPattern;
using CoreSequence;

namespace EFMatCorsi
{
    public class EFMatCorsiTask : GeneralTask, IStimulusSequenceDelegate, IResumablePresentationSequence
    {
        /// <summary>
        /// Outer delegate set from outside. When it is non-null, each presented item hides the
        /// stimulus view and waits until the delegate calls ResumePresentSequence on this task.
        /// </summary>
        public IStimulusSequenceDelegate sequenceDelegate;

        /// <summary>
        /// Zero-based index of the last item presented in the current trial, or -1 before the first
        /// one.
        /// </summary>
        private int stimNum;

        /// <summary>
        /// These counts arrive only through the setters and go only to the accumulator; this class
        /// never resets them between trials.
        /// </summary>
        private int distractorHits = 0;
        private int distractorMisses = 0;
        private int distractorNoResponses = 0;

        protected IResumablePresentationSequence _resumablePresentationSequence = null;

        /// <summary>
        /// Both casts give null if the configurator or config has another type, and most methods
        /// here use them without a null check.
        /// </summary>
        protected EFMatCorsiItemConfigurator _itemConfigurator => ItemConfigurator as EFMatCorsiItemConfigurator;

        protected EFMatCorsiTaskConfig _taskConfig => Config as EFMatCorsiTaskConfig;

        protected override void DoPretrial(ITaskTrial trial)
        {
            // Reset here so that the first PresentedSequenceItem of the trial yields 0.
            stimNum = -1;
            // Forget starts the delay without blocking; PretrialDone runs itiDelay seconds later,
            // for example after 1 second with the default timing config.
            FinishPretrialAfterSeconds((_taskConfig.TimingConfig as EFMatCorsiTimingConfig).itiDelay, trial).Forget();
        }

        private async UniTask FinishPretrialAfterSeconds(float seconds, ITaskTrial trial) {
            await UniTask.WaitForSeconds(seconds);
            PretrialDone(trial);
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var seqOutput = (EFMatCorsiTrialSequenceOutput)SequenceOutput(trialOutput);

            var buttonIndexesInOrderThatUserTappedThem = seqOutput.tappedButtons;
            var timedOut = seqOutput.timedOut;

            // Scores the taps against a new list copied from the target sequence, giving the
            // perfect and imperfect counts stored below.
            var (isCorrect, numPerfect, numImperfect) = EFMatCorsiCorrectnessChecker.CheckCorrectness(new List<int>(_taskConfig.dataset.Evaluator.GetTargetSequence()), buttonIndexesInOrderThatUserTappedThem);

            // A timed-out trial records a responseTime of -1.0; isCorrect and perfectAnswer both
            // come from IsCorrect, so a timeout makes both false.
            return new EFMatCorsiTaskTrialResult
            {
                presentationTime = OldEFMatPresentationTime,
                responseTime = timedOut ? -1.0 : seqOutput.responseTime,
                responseStartTime = seqOutput.responseStart,
                response = buttonIndexesInOrderThatUserTappedThem,
                clearCount = seqOutput.clearCount,
                tappedButtonCount = seqOutput.tappedButtons.Count,
                isCorrect = IsCorrect(buttonIndexesInOrderThatUserTappedThem, timedOut),
                perfectAnswer = IsCorrect(buttonIndexesInOrderThatUserTappedThem, timedOut),
                numberPerfect = numPerfect,
                numberImperfect = numImperfect,
                actionLog = seqOutput.actionLog,
                timedOut = seqOutput.timedOut
            };
        }

        /// <summary>
        /// A trial is correct only if it did not time out and the dataset's evaluator accepts the
        /// taps. The timeout check runs first, so the evaluator is skipped on a timeout.
        /// </summary>
        protected virtual bool IsCorrect(List<int> buttonIndexesInOrderThatUserTappedThem, bool timedOut)
        {
            return !timedOut && _taskConfig.dataset.Evaluator.Evaluate(buttonIndexesInOrderThatUserTappedThem);
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            return null;
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            var configuratorParams = new GeneralTaskItemConfiguratorParams();

            // algorithmValue must be an InfiniteSequenceAlgorithmValue; otherwise the as-cast
            // gives null and the next line throws.
            var infSeqAVal = algorithmValue as InfiniteSequenceAlgorithmValue;
            configuratorParams.trialIndex = infSeqAVal.SequenceIndex;
            configuratorParams.trialOutput = TrialOutput;
            configuratorParams.trialResult = TrialResult;

            _itemConfigurator.UpdateConfiguration(configuratorParams);

            // If the configurator produced no stimulus configs, there is no trial: null is
            // returned and neither view is touched.
            if (_itemConfigurator.StimConfigs == null)
                return null;

            var stimView = StimulusView(currentTrial);
            // Only complex tasks register this task as the stimulus view's sequence delegate;
            // simple tasks leave that delegate null.
            stimView.sequenceDelegate = _taskConfig.isComplex ? this : null;
            stimView.SetConfig(NextStimulusViewConfig());

            var responseView = ResponseView(currentTrial);
            responseView.canSelectDuplicate = _taskConfig.canSelectDuplicate;
            responseView.viewDelegate = stimView;
            responseView.SetConfig(NextResponseViewConfig());

            return currentTrial;
        }

        protected EFMatCorsiStimulusView StimulusView(ITaskTrial trial) {
            return trial.StimulusView() as EFMatCorsiStimulusView;
        }

        protected virtual EFMatCorsiStimulusViewConfig NextStimulusViewConfig()
        {
            var configurator = _itemConfigurator;

            var viewConfig = new EFMatCorsiStimulusViewConfig();
            viewConfig.timingConfig = _taskConfig.TimingConfig as EFMatCorsiTimingConfig;
            viewConfig.stimulusSet = _taskConfig.stimulusSet;
            viewConfig.itemConfigs = configurator.StimConfigs;
            viewConfig.cueTime = _taskConfig.cueTime;
            viewConfig.betweenCueTime = _taskConfig.betweenCueTime;
            viewConfig.slideDownDuration = _taskConfig.slideDownDuration;
            viewConfig.slideUpDuration = _taskConfig.slideUpDuration;
            viewConfig.flipStimHorizontal = _taskConfig.flipStimHorizontal;
            viewConfig.flipStimVertical = _taskConfig.flipStimVertical;
            return viewConfig;
        }

        protected EFMatCorsiResponseView ResponseView(ITaskTrial trial) {
            return trial.ResponseView() as EFMatCorsiResponseView;
        }

        protected virtual EFMatCorsiResponseViewConfig NextResponseViewConfig()
        {
            var viewConfig = new EFMatCorsiResponseViewConfig();
            viewConfig.timingConfig = _taskConfig.TimingConfig as EFMatCorsiTimingConfig;
            return viewConfig;
        }

        public int GetTrialIndex() {
            return (Algorithm.GetValue() as InfiniteSequenceAlgorithmValue).SequenceIndex;
        }

        public int GetStimNum() {
            return stimNum;
        }

        public void SetDistractorHits(int hits) {
            distractorHits = hits;
        }

        public void SetDistractorMisses(int misses) {
            distractorMisses = misses;
        }

        public void SetDistractorNoResponses(int noResponses) {
            distractorNoResponses = noResponses;
        }

        /// <summary>
        /// Stores the sender and advances stimNum. It then either hides the stimulus view and hands
        /// off to the outer delegate, which must later call ResumePresentSequence, or resumes the
        /// sender at once. With three items, stimNum goes 0, 1, 2.
        /// </summary>
        public virtual void PresentedSequenceItem(IResumablePresentationSequence sender) {
            _resumablePresentationSequence = sender;
            stimNum += 1;
            if (sequenceDelegate != null) {
                StimulusView(Trial)?.Show(false);
                // Passing this task instead of the sender makes the outer delegate resume through
                // this task, which shows the view again before resuming the stored sequence.
                sequenceDelegate.PresentedSequenceItem(this);
            }
            else {
                ResumePresentSequence();
            }
        }

        /// <summary>
        /// Needs a sender stored by PresentedSequenceItem; otherwise the field is null.
        /// </summary>
        public virtual void ResumePresentSequence() {
            StimulusView(Trial)?.Show(true);
            var sequence = _resumablePresentationSequence;
            // The field is cleared before resuming, so a PresentedSequenceItem fired during
            // sequence.ResumePresentSequence can store the next sender without being wiped
            // afterwards.
            _resumablePresentationSequence = null;
            sequence.ResumePresentSequence();
        }

        #region Logging

        /// <summary>
        /// Sets the start time on both loggers and picks Complex or Simple log names from
        /// isComplex. Stage info, the feedback-time flag and the scripting context are copied only
        /// when the config has logging metadata.
        /// </summary>
        protected override void SetupLoggers()
        {
            ((EFMat.EFMatTrialLogger)TrialLogger).startTime = OldEFMatPresentationTime;
            ((EFMat.EFMatTrialLogger)TrialLogger).logName = _taskConfig.isComplex ? "CorsiComplex_Trial" : "CorsiSimple_Trial";

            ((EFMat.EFMatSummaryLogger)TaskSummaryLogger).startTime = OldEFMatPresentationTime;
            ((EFMat.EFMatSummaryLogger)TaskSummaryLogger).logName = _taskConfig.isComplex ? "CorsiComplex" : "CorsiSimple";

            var loggingMeta = (_taskConfig as EFMat.IEFMatHasLoggingMeta)?.LoggingMeta;
            if (loggingMeta == null)
                // there is no config data to persist
                return;

            ((EFMat.EFMatTrialLogger)TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            ((EFMat.EFMatTrialLogger)TrialLogger).includeFeedbackTimeInReactionTime = loggingMeta.includeFeedbackTimeInReactionTime;
            ((EFMat.EFMatSummaryLogger)TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            var logger = TrialLogger as EFMatCorsiTrialLogger;
            var algAValue = Algorithm.GetValue() as InfiniteSequenceAlgorithmValue;
            logger.SetTrialIndex(algAValue.SequenceIndex);
            logger.SetConfigurator(_itemConfigurator, _taskConfig);
            logger.AddResults(TrialResult, trialOutput);
        }

        /// <summary>
        /// The config and the current distractor counts are passed before each AddResults, so the
        /// accumulator always sees the latest values set through the setters.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var accumulator = TaskAccumulator as EFMatCorsiAccumulator;
            accumulator.SetTaskConfig(_taskConfig);
            accumulator.SetDistractorVariables(distractorHits, distractorMisses, distractorNoResponses);
            accumulator.AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// Ends the trial log and gives the summary logger the stim type and config before
        /// Finalize, which receives the accumulator's output.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            ((EFMat.EFMatTrialLogger)TrialLogger).EndTrialLogger();
            var summaryLogger = TaskSummaryLogger as EFMatCorsiSummaryLogger;
            summaryLogger.SetStimType(_taskConfig.stimType);
            summaryLogger.SetTaskConfig(_taskConfig);
            ((EFMat.EFMatSummaryLogger)TaskSummaryLogger).Finalize(((EFMat.EFMatAccumulator)TaskAccumulator).Output());
        }

        #endregion

    }

}
