/*
 * Assembles each stage of a Corsi run from builder overrides. EFMatCorsiBaseTaskBuilder supplies
 * the board's views, the trial sequence controller, the loggers and the intro layout. The splash
 * and tutorial builders switch to the simple sequence algorithm with zero trials and drop every
 * trial view. The assessment builder writes the dataset and stimulus set into its config and item
 * configurator, and the practice and remedial builders swap in their own dataset key, task and
 * intro. In the complex version, the assessment build also attaches a distractor task. Within a
 * trial, the two sequences hand control to each other through a shared yield step and response
 * step.
 */
using System.Collections.Generic;
using CoreSequence;
using EFMat;
using TaskPattern;

namespace EFMatCorsi
{
    /// <summary>
    /// One Corsi trial: the blocks light one after another ("StimSimple", which calls back through
    /// the yield when the last block is up again), then the taps are awaited ("RespSimple") until
    /// Done or the selection time runs out.
    /// </summary>
    public class EFMatCorsiTrialSequenceController : GeneralTrialSequenceController
    {
        /// <summary>
        /// Both sequences share these two steps. The stimulus sequence yields on _presentStep and
        /// waits on _responseStep, while the response sequence waits on _presentStep and then runs
        /// _responseStep.
        /// </summary>
        private YieldStep _presentStep;
        private GetResponseStep<int> _responseStep;

        protected override List<ITrialSequence> BuildSequences()
        {
            // Fresh steps on each build ensure that the two sequences built together refer to the
            // same step objects.
            _presentStep = new YieldStep("StimSimple");
            _responseStep = new GetResponseStep<int>("RespSimple");

            // After yielding, the stimulus sequence waits for the response step to finish before
            // hiding. The board therefore stays shown while the taps are taken.
            var stimSeq = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddShow("StimSimple")
                .AddYield(_presentStep)
                .AddWaitFor(_responseStep)
                .AddHide("StimSimple");

            // The response view is shown only once the stimulus sequence has yielded, that is,
            // after the last block has been presented.
            var responseSeq = new SimpleSequence("resp")
                .AddEventHandler(responseView)
                .AddWaitFor(_presentStep)
                .AddShow("RespSimple")
                .AddStep(_responseStep)
                .AddHide("RespSimple");

            return new List<ITrialSequence>() { stimSeq, responseSeq };
        }

        /// <summary>
        /// Everything but the times is read from the response view, so it must be an
        /// EFMatCorsiResponseView. The tapped buttons are copied into a new list, so later changes
        /// to the view's list do not alter this output.
        /// </summary>
        protected override ITrialSequenceOutput ConstructOutput()
        {
            var view = responseView as EFMatCorsiResponseView;
            var result = _responseStep.GetResult();
            return new EFMatCorsiTrialSequenceOutput()
            {
                responseTime = result.ResponseTime,
                responseStart = result.StartTime,
                timedOut = view.GetTimeOut(),
                tappedButtons = new List<int>(view.GetTappedButtons()),
                clearCount = view.TappedClearNum(),
                actionLog = view.GetActionLogList()
            };
        }
    }

    /// <summary>
    /// Supplies the Corsi mock trial view, created only once.
    /// </summary>
    public class EFMatCorsiMockTrialProvider : MockTrialProvider
    {
        protected override void CreateView()
        {
            // The view is created on the first call only and reused on later calls.
            if (View == null)
            {
                View = new EFMatCorsiMockTrialView();
            }
        }
    }

    /// <summary>
    /// Default Corsi parts for every stage builder: the board's task, stimulus and response views
    /// on the scene's elements, the trial sequence and the Corsi loggers.
    /// </summary>
    public class EFMatCorsiBaseTaskBuilder : EFMatTaskBuilder
    {
        /// <summary>
        /// Each of these typed accessors is null when the base property holds another type.
        /// </summary>
        protected EFMatCorsiTaskConfig _taskConfig { get => TaskConfig as EFMatCorsiTaskConfig; }
        protected EFMatCorsiTaskControllerViewElements _viewElements { get => ViewElements as EFMatCorsiTaskControllerViewElements; }
        protected EFMatCorsiDataSource _dataSource { get => DataSource as EFMatCorsiDataSource; }

        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
            // Trial stages default to the infinite sequence algorithm. The splash builder and
            // those derived from it replace it with the simple one.
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
            return builder;
        }

        protected override GeneralTask UseTask() { return new EFMatCorsiTask(); }
        protected override GeneralTaskView UseTaskView() { return new EFMatCorsiTaskView(); }
        protected override ITaskViewElements UseTaskViewElements() { return _viewElements.taskViewElements; }

        protected override GeneralTaskTrial UseTrial() { return new EFMatCorsiTaskTrial(); }
        protected override GeneralTrialSequenceController UseTrialSequenceController() { return new EFMatCorsiTrialSequenceController(); }

        protected override GeneralTaskView UseStimulusView() { return new EFMatCorsiStimulusView(); }
        protected override ITaskViewElements UseStimulusViewElements() { return _viewElements.taskViewElements.stimulusViewElements; }

        protected override GeneralTaskResponseView UseResponseView() { return new EFMatCorsiResponseView(); }
        protected override ITaskViewElements UseResponseViewElements() { return _viewElements.taskViewElements.responseViewElements; }

        protected override GeneralTaskTrialLogger UseTrialLogger() { return new EFMatCorsiTrialLogger(); }
        protected override GeneralTaskSummaryLogger UseSummaryLogger() { return new EFMatCorsiSummaryLogger(); }
        protected override GeneralTaskAccumulator UseAccumulator() { return new EFMatCorsiAccumulator(); }

        protected override ITaskView UseTaskIntroView() { return new MockTrialActivityIntroView(); }
        protected override ITaskViewElements UseTaskIntroViewElements() { return _viewElements.introViewElements; }

        /// <summary>
        /// The intro of a block: its texts beside the Corsi mock trial.
        /// </summary>
        protected MockTrialActivityIntroConfig IntroConfig(string title, string body, string buttonLabel, MockTrialActivityViewElements elements)
        {
            // Since waitForClickToBegin is false and autoPlayDelay is 0, the mock trial starts at
            // once. Each call makes its own mock trial provider on the shared mock trial view
            // elements.
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig() { title = title, body = body, buttonLabel = buttonLabel },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = elements,
                mockTrialProvider = new EFMatCorsiMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
            };
        }
    }

    /// <summary>
    /// The opening screen of a full run: the game's title over the mock trial, no trials.
    /// </summary>
    public class EFMatCorsiSplashTaskBuilder : EFMatCorsiBaseTaskBuilder
    {
        public override ITask BuildTask()
        {
            var builder = BaseBuilder();
            builder.SetTaskConfig(_taskConfig);
            // A simple sequence with a count of 0 runs no trials, so the stage consists of its
            // intro alone.
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(0));
            return builder.Build(BuilderConfig);
        }

        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
            builder.SetAlgorithm(UseSimpleSequenceAlgorithm());
            return builder;
        }

        /// <summary>
        /// No trials run, so no trial controller, views or responder are built.
        /// </summary>
        protected override GeneralTrialSequenceController UseTrialSequenceController() { return null; }

        protected override GeneralTask UseTask() { return new EFMatCorsiSplashTask(); }
        protected override GeneralTaskView UseTaskView() { return null; }
        protected override GeneralTaskView UseStimulusView() { return null; }
        protected override GeneralTaskResponseView UseResponseView() { return null; }
        protected override GeneralTaskResponder UseResponder() { return null; }

        protected override ITaskActivity UseTaskIntro() { return new MockTrialSplashActivityIntro(); }
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return IntroConfig("Space Memory", "Watch the aliens appear, then tap them in the same order.", "Let's Go!", _viewElements.mockTrialSplashViewElements);
        }
    }

    /// <summary>
    /// The tutorial: its intro plays the Corsi mock trial tutorial (with the distractor in the
    /// complex version), no trials.
    /// </summary>
    public class EFMatCorsiTutorialTaskBuilder : EFMatCorsiSplashTaskBuilder
    {
        /// <summary>
        /// The tutorial keeps the splash's zero-trial build and algorithm, and changes only the
        /// task and the intro.
        /// </summary>
        protected override GeneralTask UseTask() { return new EFMatCorsiTutorialTask(); }

        protected override ITaskActivity UseTaskIntro() { return new MockTrialActivityIntro(); }
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            var config = IntroConfig("Remember the Order", "The aliens appear one at a time. Tap them in the order they appeared, then tap Done. I'll show you", "Let's Go!", _viewElements.mockTrialTutorialViewElements);
            // The complex flag reaches the mock trial activity provider, so the tutorial's mock
            // trials follow the same version as the stage.
            config.activityProvider = new EFMatCorsiMockTrialActivityProvider() { isComplex = _taskConfig.isComplex };
            return config;
        }
    }

    /// <summary>
    /// Scored block. The practice and remedial builders derive from it and change the dataset,
    /// the task, the stimulus view and the intro.
    /// </summary>
    public class EFMatCorsiAssessmentTaskBuilder : EFMatCorsiBaseTaskBuilder
    {
        public override ITask BuildTask()
        {
            // base.BuildTask builds the task through this class's BaseBuilder, so the dataset and
            // item configurator are in place before the distractor is attached.
            var task = base.BuildTask() as EFMatCorsiTask;
            if (_taskConfig.isComplex)
            {
                // In the complex version, the distractor task is built on the same data source,
                // config and view elements, and both tasks are handed to the delegate's
                // constructor.
                new EFMatCorsiDistractorDelegate(task, new EFMatCorsiDistractorTaskBuilder()
                {
                    DataSource = DataSource,
                    TaskConfig = _taskConfig,
                    ViewElements = ViewElements
                }.BuildTask() as EFMatCorsiDistractor.EFMatCorsiDistractorTask);
            }
            return task;
        }

        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();

            // These writes go to this builder's own copy of the task config. The copy then carries
            // its dataset and stimulus set into the task.
            _taskConfig.dataSource = _dataSource;
            _taskConfig.dataset = UseDataset(_dataSource);
            _taskConfig.stimulusSet = _viewElements.stimulusSet;
            builder.SetTaskConfig(_taskConfig);

            builder.SetItemConfigurator(new EFMatCorsiItemConfigurator());
            // The item configurator selects each trial from the same dataset that the task config
            // holds.
            builder.SetItemConfiguratorConfig(new EFMatCorsiItemConfiguratorConfig() { dataset = _taskConfig.dataset });
            return builder;
        }

        protected virtual EFMatCorsiDataset UseDataset(EFMatCorsiDataSource dataSource)
        {
            // The dataset key is the only input derived classes change here: "practice" and
            // "remedial" replace "assessment".
            return dataSource.DatasetWithKey("assessment");
        }

        protected override ITaskActivity UseTaskIntro() { return new MockTrialActivityIntro(); }
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return IntroConfig("Your turn!", "Watch the aliens, then tap them in the same order and tap Done.", "", _viewElements.mockTrialIntroViewElements);
        }
    }

    /// <summary>
    /// Practice, with feedback after each trial.
    /// </summary>
    public class EFMatCorsiPracticeTaskBuilder : EFMatCorsiAssessmentTaskBuilder
    {
        protected override GeneralTask UseTask() { return new EFMatCorsiPracticeTask(); }
        protected override EFMatCorsiDataset UseDataset(EFMatCorsiDataSource dataSource)
        {
            return dataSource.DatasetWithKey("practice");
        }
        /// <summary>
        /// The practice stimulus view receives the feedback elements it needs to show the per-trial
        /// feedback.
        /// </summary>
        protected override GeneralTaskView UseStimulusView() { return new EFMatCorsiPracticeStimulusView() { practiceFeedbackElements = _viewElements.practiceFeedbackElements }; }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return IntroConfig("Your turn to practice.", "Watch the aliens, then tap them in the same order and tap Done.", "", _viewElements.mockTrialIntroViewElements);
        }
    }

    /// <summary>
    /// Practice again, after a failed practice; its first trial waits for Ready.
    /// </summary>
    public class EFMatCorsiRemedialTaskBuilder : EFMatCorsiPracticeTaskBuilder
    {
        protected override GeneralTask UseTask() { return new EFMatCorsiRemedialTask(); }
        protected override EFMatCorsiDataset UseDataset(EFMatCorsiDataSource dataSource)
        {
            return dataSource.DatasetWithKey("remedial");
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return IntroConfig("Let's try again!", "Tap the aliens in the order they appeared, then tap Done.", "", _viewElements.mockTrialIntroViewElements);
        }
    }

    // The single-block runs (a task-only type): the same blocks without their intro.

    public class EFMatCorsiPracticeOnlyTaskBuilder : EFMatCorsiPracticeTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro() { return null; }
    }

    public class EFMatCorsiRemedialOnlyTaskBuilder : EFMatCorsiRemedialTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro() { return null; }
    }

    public class EFMatCorsiTaskOnlyTaskBuilder : EFMatCorsiAssessmentTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro() { return null; }
    }
}
