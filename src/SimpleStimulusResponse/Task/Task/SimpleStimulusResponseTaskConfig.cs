/*
 * Everything one run of the task needs, read by the task through its Config cast. It holds the
 * dataset whose evaluator scores answers, the asset set and timing, and the begin, trial and end
 * event loggers. It also holds logging meta and config, practice and assessment feedback configs,
 * index selectors, and the stimulus, response, feedback and render options passed on to the views.
 * IsPractice picks which feedback config and feedback time apply, while IsRemedial together with
 * MaxIncorrect decides FailedRemdedial.
 */
using Algorithm.IndexSelector;
using SimpleStimulusResponse.Task.AssetSource.AssetSet;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Logging;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Timing;
using TaskPattern;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using SimpleStimulusResponse.PART.StageInfoOptions.FeedbackOptions;
using SimpleStimulusResponse.PART.RenderMode;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Task
{
    public class
        SimpleStimulusResponseTaskConfig : ITaskConfig, ITaskTimingConfigSource, ISimpleStimulusResponseTaskHasLoggingMeta
    {
        public ITaskTimingConfig TimingConfig { get; set; }

        public SimpleStimulusResponseTaskDataset dataset;
        public SimpleStimulusResponseAssetSet assetSet;
        public ISimpleStimulusResponseEventLogger BeginEventLogger { get; set; }
        public ISimpleStimulusResponseEventLogger TrialEventLogger { get; set; }
        public ISimpleStimulusResponseEventLogger EndEventLogger { get; set; }

        /// <summary>
        /// When this is null, SetupLoggers stops after naming the loggers and setting the start
        /// time.
        /// </summary>
        public SimpleStimulusResponseTaskLoggingMeta LoggingMeta { get; set; }
        public SimpleStimulusResponseTaskLoggingConfig LoggingConfig { get; set; }
        public SimpleStimulusResponseTaskFeedbackConfig PracticeFeedbackConfig { get; set; }
        public SimpleStimulusResponseTaskFeedbackConfig AssessmentFeedbackConfig { get; set; }

        public bool UsePracticeSet { get; set; }
        public int LayoutToUse { get; set; }

        public enum TaskOnlyType
        {
            None,
            Practice,
            PracticeAndRemedial,
            Assessment,
            MAX
        }
        public TaskOnlyType taskOnlyType;
        
        public IIndexSelector TrialIndexSelector { get; set; }
        public IIndexSelector AssetIndexSelector { get; set; }
        public bool IsPractice { get; set; }
        
        public bool IsRemedial { get; set; }

        /// <summary>
        /// Compared with a strict greater-than, so a remedial run fails only once wrong answers
        /// exceed this number.
        /// </summary>
        public int MaxIncorrect { get; set; }
        
        public ISimpleStimulusResponseStimulusOptions StimulusOptions { get; set; }
        public ISimpleStimulusResponseResponseOptions ResponseOptions { get; set; }
        
        public ISimpleStimulusResponseFeedbackOptions FeedbackOptions { get; set; }
        
        public ISimpleStimulusResponseRenderMode RenderMode { get; set; }
        
        // Allows for responses without a label
        public bool HideResponseButtonLabel { get; set; }
        public bool TutorialMode { get; set; }

        /// <summary>
        /// Names the summary log file and, with "Trial" appended, the trial log; for example,
        /// "Stage1" gives "Stage1Trial".
        /// </summary>
        public string LogFileName { get; set; }
    }
}
