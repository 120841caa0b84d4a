using EFMat;
using EFMatCongruency;
using EFMatCorsiDistractor;
using TaskPattern;

namespace EFMatCorsi
{
    /// <summary>
    /// Puts a distractor trial after each block a complex Corsi trial shows: the Corsi task pauses
    /// after the block, one distractor trial runs, and when it has finished the distractor task
    /// waits and the Corsi sequence resumes. The distractor counts go to the Corsi task after
    /// each distractor trial. The distractor task holds one trial for each block its Corsi task
    /// shows.
    /// </summary>
    public class EFMatCorsiDistractorDelegate : IStimulusSequenceDelegate, IPostTrialDelegate
    {
        private EFMatCorsiTask _corsiTask;
        private EFMatCorsiDistractorTask _distractorTask;
        private IResumablePresentationSequence _sequence;
        private IResumableTask _waitingTask;
        private bool _started;

        public EFMatCorsiDistractorDelegate(EFMatCorsiTask corsiTask, EFMatCorsiDistractorTask distractorTask)
        {
            _corsiTask = corsiTask;
            _distractorTask = distractorTask;
            _corsiTask.sequenceDelegate = this;
            _distractorTask.postTrialDelegate = this;
        }

        public void PresentedSequenceItem(IResumablePresentationSequence sender)
        {
            _sequence = sender;
            _distractorTask.SetSimpleCorsiIndex(_corsiTask.GetTrialIndex());
            _distractorTask.SetStimNum(_corsiTask.GetStimNum());
            if (!_started)
            {
                _started = true;
                _distractorTask.Begin(DistractorTaskDone);
                return;
            }

            var task = _waitingTask;
            _waitingTask = null;
            task.ResumeTask();
        }

        /// <summary>
        /// After the last distractor trial the distractor task is resumed at once, so it ends (and
        /// ends its log); its end resumes the sequence.
        /// </summary>
        public void TrialDidFinish(IResumableTask task)
        {
            _corsiTask.SetDistractorHits(_distractorTask.GetDistractorHits());
            _corsiTask.SetDistractorMisses(_distractorTask.GetDistractorMisses());
            _corsiTask.SetDistractorNoResponses(_distractorTask.GetDistractorNoResponses());
            if (NoTrialLeft())
            {
                task.ResumeTask();
                return;
            }

            _waitingTask = task;
            ResumeSequence();
        }

        private bool NoTrialLeft()
        {
            var next = _distractorTask.Algorithm.GetValue() as InfiniteSequenceAlgorithmValue;
            return next.SequenceIndex >= (_distractorTask.Config as EFMatCorsiDistractorTaskConfig).dataset.Count;
        }

        private void DistractorTaskDone(ITask task)
        {
            ResumeSequence();
        }

        private void ResumeSequence()
        {
            var sequence = _sequence;
            _sequence = null;
            sequence.ResumePresentSequence();
        }
    }

    /// <summary>
    /// The distractor task of a complex Corsi block: left or right pictures on the board's
    /// distractor elements, answered with the two response buttons (or by dragging onto them),
    /// one trial for each block the block's trials show.
    /// </summary>
    public class EFMatCorsiDistractorTaskBuilder : EFMatTaskBuilder
    {
        protected EFMatCorsiTaskConfig _corsiConfig { get => TaskConfig as EFMatCorsiTaskConfig; }
        protected EFMatCorsiTaskControllerViewElements _viewElements { get => ViewElements as EFMatCorsiTaskControllerViewElements; }

        public override ITask BuildTask()
        {
            var timingConfig = new EFMatCorsiDistractorTimingConfig()
            {
                responseTime = (_corsiConfig.TimingConfig as EFMatCorsiTimingConfig).distractorTimeLimit,
                itiTime = 0f
            };
            var taskConfig = new EFMatCorsiDistractorTaskConfig()
            {
                LoggingMeta = _corsiConfig.LoggingMeta,
                TimingConfig = timingConfig,
                UsingDragMode = _corsiConfig.usingDragMode,
                ShowComplexPercentage = _corsiConfig.showComplexPercentage,
                dataset = (DataSource as EFMatCorsiDataSource).DistractorDatasetFor(_corsiConfig.dataset),
                stimulusSet = _viewElements.distractorStimulusSet
            };

            var builder = BaseBuilder();
            builder.SetTaskConfig(taskConfig);
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
            builder.SetResponderConfig(new EFMatCorsiDistractorResponderConfig() { timingConfig = timingConfig });
            builder.SetItemConfigurator(new EFMatCorsiDistractorItemConfigurator());
            builder.SetItemConfiguratorConfig(new EFMatCongruencyItemConfiguratorConfig() { dataset = taskConfig.dataset });
            return builder.Build(BuilderConfig);
        }

        protected override GeneralTask UseTask() { return new EFMatCorsiDistractorTask(); }
        protected override GeneralTaskView UseTaskView() { return null; }

        protected override GeneralTaskView UseStimulusView() { return new EFMatCorsiDistractorStimulusView(); }
        protected override ITaskViewElements UseStimulusViewElements() { return _viewElements.taskViewElements.stimulusViewElements.complexStimulusView; }

        protected override GeneralTaskResponder UseResponder() { return new EFMatCorsiDistractorResponder(); }
        protected override GeneralTaskResponseView UseResponseView() { return new EFMatCorsiDistractorResponseView(); }
        protected override ITaskViewElements UseResponseViewElements() { return _viewElements.taskViewElements.responseViewElements.complexResponseView; }

        protected override GeneralTaskTrialLogger UseTrialLogger() { return new EFMatCorsiDistractorTrialLogger(); }
    }
}
