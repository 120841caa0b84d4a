/*
 * Builders that assemble each stage of the countermanding game from overridable factory methods,
 * each choosing the task, views, dataset and intro activity. The splash builder sets the base
 * shape: a task run with zero trials whose intro plays a mock trial beside info text. The
 * tutorials inherit that build and swap only the views, texts and mock-trial type. The
 * yellow-alien stages pick their block by a key that the data source registers and share one intro
 * factory. Each task-only builder drops the intro, so its run starts at the trials.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;

namespace EFMatCountermanding
{
    /// <summary>
    /// The opening screen of a full run: the game's title over the mixed mock trial, no trials.
    /// </summary>
    public class EFMatCountermandingSplashTaskBuilder : EFMatCountermandingBaseTaskBuilder
    {
        /// <summary>
        /// Runs a simple sequence of zero trials, so the stage consists of its intro alone.
        /// </summary>
        public override ITask BuildTask()
        {
            var builder = BaseBuilder();
            builder.SetTaskConfig(_taskConfig);
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(0));
            return builder.Build(BuilderConfig);
        }

        /// <summary>
        /// The generic splash task, paired here with the zero-trial sequence.
        /// </summary>
        protected override GeneralTask UseTask() { return new EFMatSplashTask(); }
        /// <summary>
        /// The splash shows no trial, so it supplies no task, stimulus or response view and no
        /// responder.
        /// </summary>
        protected override GeneralTaskView UseTaskView() { return null; }
        protected override GeneralTaskView UseStimulusView() { return null; }
        protected override GeneralTaskResponseView UseResponseView() { return null; }
        protected override GeneralTaskResponder UseResponder() { return null; }
        protected override ITaskViewElements UseTaskViewElements() { return _viewElements.tutorialViewElements; }

        /// <summary>
        /// The splash variant of the mock-trial intro, fed the mixed mock trial configured below.
        /// </summary>
        protected override ITaskActivity UseTaskIntro() { return new MockTrialSplashActivityIntro(); }
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // The flags below start the mock trial without waiting for a click and with no
            // autoplay delay.
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = "Alien Game",
                    body = "Tap the buttons to catch the aliens.",
                    buttonLabel = "Let's Go!"
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialSplashViewElements,
                mockTrialProvider = new EFMatCountermandingMockTrialProvider()
                .SetViewElements(_viewElements.mockTrialViewElements)
                .SetConfig(new EFMatCountermandingMockTrialViewConfig() {
                    mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Mixed
                })
            };
        }
        protected override ITaskView UseTaskIntroView() { return new MockTrialActivityIntroView(); }
        protected override ITaskViewElements UseTaskIntroViewElements() { return _viewElements.introViewElements; }
    }

    /// <summary>
    /// The mixed tutorial: its intro demonstrates both rules on the mock trial, no trials. The
    /// target and non-target tutorials change the texts, the mock trial and its elements.
    /// </summary>
    public class EFMatCountermandingTutorialTaskBuilder : EFMatCountermandingSplashTaskBuilder
    {
        /// <summary>
        /// These hooks are virtual so the target and non-target tutorials override only their
        /// texts, mock-trial type and elements and keep the intro config below.
        /// </summary>
        protected virtual string TutorialTitle() { return "Yellow and Blue Aliens"; }
        protected virtual string TutorialBody() { return "If you see a yellow alien, tap on the same side. If you see a blue alien, tap on the opposite side. I’ll show you"; }
        protected virtual EFMatCountermandingMockTrialViewConfig UseMockTrialViewConfig() {
            return new EFMatCountermandingMockTrialViewConfig() {
                mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Mixed
            };
        }
        protected virtual EFMatTroActivityViewElements TutorialElements() { return _viewElements.mockTrialTutorialViewElements; }

        /// <summary>
        /// Unlike the splash, the tutorial supplies stimulus and response views, but its BuildTask,
        /// inherited from the splash, still runs zero trials.
        /// </summary>
        protected override GeneralTaskView UseStimulusView() { return new EFMatTutorialStimulusView(); }
        protected override GeneralTaskResponseView UseResponseView() { return new EFMatTutorialResponseView(); }
        protected override ITaskViewElements UseStimulusViewElements() { return _viewElements.taskViewElements.stimulusViewElements; }
        protected override ITaskViewElements UseResponseViewElements() { return _viewElements.taskViewElements.responseViewElements; }

        protected override ITaskActivity UseTaskIntro() { return new MockTrialActivityIntro(); }
        /// <summary>
        /// Each call builds fresh info-view, mock-trial provider and activity provider objects.
        /// Unlike the splash, it sets autoContinueAfterDelay to false and adds an activity
        /// provider.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = TutorialTitle(),
                    body = TutorialBody(),
                    buttonLabel = "Let's Go!",
                    autoContinueAfterDelay = false
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = TutorialElements(),
                mockTrialProvider = new EFMatCountermandingMockTrialProvider()
                .SetViewElements(_viewElements.mockTrialViewElements)
                .SetConfig(UseMockTrialViewConfig()),
                activityProvider = new EFMatCountermandingMockTrialActivityProvider()
            };
        }
    }

    public class EFMatCountermandingTargetTutorialBuilder : EFMatCountermandingTutorialTaskBuilder
    {
        protected override string TutorialTitle() { return "Yellow Alien"; }
        protected override string TutorialBody() { return "Tap on the button that’s on the same side as the yellow alien. I’ll show you"; }
        protected override EFMatCountermandingMockTrialViewConfig UseMockTrialViewConfig() {
            return new EFMatCountermandingMockTrialViewConfig() {
                mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Target
            };
        }
        /// <summary>
        /// Casts the shared view elements to the countermanding type to reach the congruent
        /// tutorial elements, so this builder needs view elements of that type; any other type
        /// throws InvalidCastException.
        /// </summary>
        protected override EFMatTroActivityViewElements TutorialElements() { return ((EFMatCountermandingTaskControllerViewElements)_viewElements).mockTrialCongruentTutorialViewElements; }
    }

    /// <summary>Yellow-alien-only scored stage.</summary>
    public class EFMatCountermandingTargetAssessmentTaskBuilder : EFMatCountermandingAssessmentTaskBuilder
    {
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
            // The key must match one registered in CreateDataSets, because DatasetWithKey indexes
            // a dictionary and an unknown key throws KeyNotFoundException.
            return dataSource.DatasetWithKey("targetassessment");
        }
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return TargetIntro(this, "Yellow Alien Game", "Tap on the same side. Be fast and accurate.");
        }

        /// <summary>The intro of a yellow-alien stage: its texts beside the yellow mock trial.</summary>
        internal static MockTrialActivityIntroConfig TargetIntro(EFMatCountermandingBaseTaskBuilder builder, string title, string body)
        {
            // Static so that the yellow practice and remedial builders, which do not derive from
            // this class, can reuse it by passing themselves as the builder.
            var elements = builder.ViewElements as EFMatCongruencyTaskControllerViewElements;
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig() { title = title, body = body, buttonLabel = "" },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = elements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatCountermandingMockTrialProvider()
                .SetViewElements(elements.mockTrialViewElements)
                .SetConfig(new EFMatCountermandingMockTrialViewConfig() {
                    mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Target
                })
            };
        }
    }

    /// <summary>Yellow-alien practice, with feedback.</summary>
    public class EFMatCountermandingTargetPracticeBuilder : EFMatCountermandingPracticeTaskBuilder
    {
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
            return dataSource.DatasetWithKey("targetpractice");
        }
        /// <summary>
        /// Practice overrides the task type with EFMatCountermandingPracticeSingleTask instead of
        /// the inherited one.
        /// </summary>
        protected override GeneralTask UseTask() { return new EFMatCountermandingPracticeSingleTask(); }
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // The same yellow intro as the assessment, with practice texts.
            return EFMatCountermandingTargetAssessmentTaskBuilder.TargetIntro(this, "Your turn to practice.", "Tap on the same side.");
        }
    }

    /// <summary>Yellow-alien practice again, after a failed practice.</summary>
    public class EFMatCountermandingTargetRemedialTaskBuilder : EFMatCountermandingRemedialTaskBuilder
    {
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
            // A separate dataset from the practice block, built from the same
            // numPracticeRoundsEachSide count for each side.
            return dataSource.DatasetWithKey("targetremedial");
        }
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // The remedial text restates the whole rule, including the time limit.
            return EFMatCountermandingTargetAssessmentTaskBuilder.TargetIntro(this, "Let's try again!",
                "When you see a yellow alien, tap the button on the same side as the alien before time runs out.");
        }
    }

    // The single-block runs (a task-only type): the same stages without their intro.

    public class EFMatCountermandingTargetPracticeOnlyTaskBuilder : EFMatCountermandingTargetPracticeBuilder
    {
        /// <summary>
        /// A null intro makes the stage start straight at its trials; the dataset and task come
        /// from the parent builder.
        /// </summary>
        protected override ITaskActivity UseTaskIntro() { return null; }
    }

    public class EFMatCountermandingTargetRemedialOnlyTaskBuilder : EFMatCountermandingTargetRemedialTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro() { return null; }
    }

    public class EFMatCountermandingTargetAssessmentOnlyTaskBuilder : EFMatCountermandingTargetAssessmentTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro() { return null; }
    }

    /// <summary>
    /// The non-target only-builders are overridden the same way and take their datasets from their
    /// parent builders.
    /// </summary>
    public class EFMatCountermandingNonTargetPracticeOnlyTaskBuilder : EFMatCountermandingNonTargetPracticeTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro() { return null; }
    }

    public class EFMatCountermandingNonTargetRemedialOnlyTaskBuilder : EFMatCountermandingNonTargetRemedialTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro() { return null; }
    }

    public class EFMatCountermandingNonTargetAssessmentOnlyTaskBuilder : EFMatCountermandingNonTargetAssessmentTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro() { return null; }
    }

    /// <summary>
    /// The mixed only-builders derive directly from the practice and remedial base builders, so
    /// they keep whatever dataset those bases choose.
    /// </summary>
    public class EFMatCountermandingMixedPracticeOnlyTaskBuilder : EFMatCountermandingPracticeTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro() { return null; }
    }

    public class EFMatCountermandingMixedRemedialOnlyTaskBuilder : EFMatCountermandingRemedialTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro() { return null; }
    }

    /// <summary>
    /// The assessment run without its intro, for a task-only type.
    /// </summary>
    public class EFMatCountermandingTaskOnlyTaskBuilder : EFMatCountermandingAssessmentTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro() { return null; }
    }
}
