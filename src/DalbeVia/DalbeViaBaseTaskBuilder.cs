/*
 * Maps each factory hook of the core builder to its DalbeVia type: task, views, trial, responder,
 * loggers and accumulator. It also exposes typed views of the inherited config, view elements and
 * data source. BaseBuilder installs an infinite sequence algorithm that subclasses extend. The
 * item configurator hooks of the core builder return null here. Subclasses set the configurator
 * and its config themselves through ItemConfiguratorWithKey and ItemConfiguratorConfig.
 */
using UnityEngine;

using JALVOTIA.Core;
using EFTaskData;
using TaskPattern;

namespace NewDalbeVia{
    /// <summary>
    /// Shared DalbeVia builder. Subclasses choose the dataset, the task type and the tutorial keys.
    /// </summary>
    public class DalbeViaBaseTaskBuilder : CoreTaskBuilder{

        /// <summary>
        /// These accessors use "as" casts, so each one yields null when the inherited object has
        /// another type, and the members that use them then fail on dereference.
        /// </summary>
        protected DalbeViaTaskConfig  _taskConfig { get { return this.TaskConfig as DalbeViaTaskConfig; } }
        protected CoreTaskControllerViewElements _viewElements { get { return this.ViewElements as CoreTaskControllerViewElements; } }
        protected DalbeViaDataSource _dataSource { get { return this.DataSource as DalbeViaDataSource; } }

        protected override CoreGeneralTaskBuilder BaseBuilder () {
            CoreGeneralTaskBuilder builder = base.BaseBuilder ();

            // Every DalbeVia task starts with an unbounded sequence; the practice and remedial
            // builders add an algorithm config sized to their dataset.
            builder.SetAlgorithm (UseInfiniteSequenceAlgorithm ());

            return builder;
        }

        protected override GeneralTask UseTask () {
            return new DalbeViaTask ();
        }
        protected override GeneralTaskView UseTaskView() {
            return new DalbeViaTaskView ();
        }
        /// <summary>
        /// Progress display is off unless the caller passes true; the practice builder calls this
        /// with the default.
        /// </summary>
        protected virtual DalbeViaTaskViewConfig UseTaskViewConfig(bool includeProgess = false) {
            return new DalbeViaTaskViewConfig() { includeProgess = includeProgess };
        }
        protected override ITaskViewElements UseTaskViewElements() {
            return _viewElements.TaskElements;
        }
        protected override GeneralTaskTrial UseTrial() {
            DalbeViaTaskTrial trial = new DalbeViaTaskTrial ();
            // Each trial gets the compressed config held by the task config, so the task config
            // must be set on the builder before trials are made.
            trial.SetCompressedConfig (_taskConfig.CompressedConfig);

            return trial;
        }
        protected override GeneralTaskView UseStimulusView() {
            return new DalbeViaStimulusView ();
        }
        protected override ITaskResponseViewKeyboardInputConfig UseResponseViewKeyboardInputConfig(ITaskResponseViewKeyboardInputConfig keyboardConfig = null)
        {
            // keyboardInputObject is null when the passed config is not a
            // NewGeneralTaskResponseKeyboardInput component.
            return new NewGeneralTaskResponseKeyboardInputConfig()
            {
                keyboardInputObject = keyboardConfig as NewGeneralTaskResponseKeyboardInput
            };
        }
        protected override ITaskViewElements UseStimulusViewElements () {
            return _viewElements.TaskElements.StimulusViewElements;
        }
        protected override GeneralTaskResponder UseResponder () {
            return new DalbeViaResponder ();
        }
        protected override GeneralTaskResponseView UseResponseView () {
            return new DalbeViaResponseView();
        }
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null) {
            // timingConfig is null unless the passed config is a DalbeViaTimingConfig.
            return new DalbeViaResponderConfig () {
                timingConfig = timingConfig as DalbeViaTimingConfig
            };
        }
        protected override ITaskViewElements UseResponseViewElements () {
            return _viewElements.TaskElements.ResponseViewElements;
        }
        protected override ICoreTaskLoggingMeta UseLoggingMeta () {
            return _taskConfig.LoggingMeta;
        }
        protected override ICoreTaskLogger UseTaskLogger () {
            return new DalbeViaTaskLogger ();
        }
        protected override GeneralTaskTrialLogger UseTrialLogger () {
            return new DalbeViaTrialLogger ();
        }
        protected override GeneralTaskSummaryLogger UseSummaryLogger () {
            return new DalbeViaSummaryLogger ();
        }
        protected override GeneralTaskAccumulator UseAccumulator () {
            return new DalbeViaAccumulator ();
        }
        /// <summary>
        /// The base builder selects no dataset, so each concrete builder overrides this and returns
        /// one of the data source's keyed datasets.
        /// </summary>
        protected virtual DalbeViaDataset UseDataset(DalbeViaDataSource dataSource) {
            return null;
        }
        /// <summary>
        /// Returns null; the assessment BaseBuilder sets the configurator explicitly through
        /// ItemConfiguratorWithKey instead.
        /// </summary>
        protected override ITaskItemConfigurator UseItemConfigurator () {
            return null;
        }
        protected override TaskPattern.ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig () {
            return null;
        }
        /// <summary>
        /// The key is ignored here, so every variant gets the same configurator type.
        /// </summary>
        protected virtual DalbeViaItemConfigurator ItemConfiguratorWithKey (string stimTypeKey) {
            return new DalbeViaItemConfigurator();
        }
        /// <summary>
        /// The stimulus set is read from the task config when this is called, so it must already be
        /// assigned.
        /// </summary>
        protected virtual DalbeViaItemConfiguratorConfig ItemConfiguratorConfig (DalbeViaDataset dataset) {
            return new DalbeViaItemConfiguratorConfig() {
                dataset = dataset,
                stimulusSet = _taskConfig.stimulusSet
            };
        }
    }
}
