/*
 * Builds a GeneralTask object graph from replaceable parts and then configures those parts.
 * Callers first supply components, configs, view elements and a trial sequence controller through
 * the chainable Set methods. Build creates a General* default for each unset slot except intro,
 * outro, item configurator and view elements, wires each child into its parent, and attaches the
 * parts to the task. It then calls Confgure, which applies every stored config in a fixed order.
 * The parts stay in fields, so a later Build or Rebuild reuses and rewires the same instances
 * instead of replacing them.
 */
using RALNOFEN.MonoBehaviours.Tasks;
using RALNOFEN.MonoBehaviours.Tasks.Algorithm;
using RALNOFEN.MonoBehaviours.Tasks.Response;
using RALNOFEN.MonoBehaviours.Tasks.Stimulus;
using RALNOFEN.Study;
using UnityEngine;

namespace TaskPattern
{
    /// <summary>
    /// Config for the default sequence algorithm, holding only a sequence length fixed at
    /// construction; ConfigureAlgorithm creates one with length 10 when no algorithm config was
    /// set.
    /// </summary>
    public class SimpleSequenceAlgorithmConfig : ITaskAlgorithmConfig {
        public SimpleSequenceAlgorithmConfig(int sequenceLength) {
            this.SequenceLength = sequenceLength;
        }
        public int SequenceLength { get; private set; }
    }
    
    /// <summary>
    /// Algorithm value that stores one sequence index, set once in the constructor and read-only
    /// afterwards.
    /// </summary>
    public class SimpleSequenceAlgorithmValue : ITaskAlgorithmValue
    {
        public SimpleSequenceAlgorithmValue(int sequenceIndex)
        {
            this.SequenceIndex = sequenceIndex;
        }

        public int SequenceIndex { get; private set; }
    }

    /// <summary>
    /// Algorithm value that stores one step value, assigned in the constructor and never changed.
    /// </summary>
    public class TaskAlgorithmValue : ITaskAlgorithmValue
    {
        public int StepValue { get; }

        public TaskAlgorithmValue(int stepValue)
        {
            this.StepValue = stepValue;
        }
    }

    /// <summary>
    /// Every Build* method is protected virtual, so a subclass can swap a default or supply view
    /// elements. Every Set* method returns this, so setup calls can be chained before Build.
    /// </summary>
    public class GeneralTaskBuilder : ITaskBuilder
    {
        //
        // configuration
        //
        
        protected ITaskBuilderConfig _builderConfig;

        //
        // task
        //
        
        private ITask _task;
        /// <summary>
        /// Like every *Config field here, this is only stored by its setter and applied later in
        /// Confgure; while it stays null, its component is left unconfigured.
        /// </summary>
        private ITaskConfig _taskConfig;

        //
        // task - presenter
        //
        
        private ITaskViewPresenter _taskViewPresenter;
        /// <summary>
        /// Applied to the task view presenter in ConfigureTaskViewPresenter, after the presenter
        /// has received its view during Build.
        /// </summary>
        private ITaskViewPresenterConfig _taskViewPresenterConfig;

        //
        // task - view
        //
        
        private ITaskView _taskView;
        /// <summary>
        /// Applied to the task view in ConfigureTaskView, which runs after the presenter is
        /// configured.
        /// </summary>
        private ITaskViewConfig _taskViewConfig;
        /// <summary>
        /// Handed to the task view on every build; it stays null unless SetTaskViewElements was
        /// called or BuildTaskViewElements is overridden.
        /// </summary>
        private ITaskViewElements _taskViewElements;

        //
        // intro activity
        //
        
        private ITaskActivity _taskIntro;
        /// <summary>
        /// Used only when an intro activity was set, because BuildTaskIntro creates no default
        /// intro.
        /// </summary>
        private ITaskActivityConfig _taskIntroConfig;

        //
        // intro activity view
        //
        
        private ITaskView _taskIntroView;
        /// <summary>
        /// Applied in ConfigureTaskIntroView whenever an intro view exists, even if no intro
        /// activity was set.
        /// </summary>
        private ITaskViewConfig _taskIntroViewConfig;
        /// <summary>
        /// Passed unchanged to the intro view; unlike the task view, there is no overridable
        /// builder method for these elements.
        /// </summary>
        private ITaskViewElements _taskIntroViewElements;

        //
        // outro activity
        //
        
        private ITaskActivity _taskOutro;
        /// <summary>
        /// Used only when an outro activity was set; without SetTaskOutro the task gets no outro.
        /// </summary>
        private ITaskActivityConfig _taskOutroConfig;

        //
        // outro activity view
        //
        
        private ITaskView _taskOutroView;
        /// <summary>
        /// Applied in ConfigureTaskOutroView whenever an outro view exists.
        /// </summary>
        private ITaskViewConfig _taskOutroViewConfig;
        /// <summary>
        /// Passed unchanged to the outro view and may be null.
        /// </summary>
        private ITaskViewElements _taskOutroViewElements;

        //
        // trial algorithm
        //
        
        private ITaskAlgorithm _algorithm;
        /// <summary>
        /// When null and the algorithm is a SimpleSequenceAlgorithm, ConfigureAlgorithm fills this
        /// field with a default, which later rebuilds keep.
        /// </summary>
        private ITaskAlgorithmConfig _algorithmConfig;
        /// <summary>
        /// Sequence length given to the default SimpleSequenceAlgorithmConfig.
        /// </summary>
        private const int kDEFAULT_TRIAL_COUNT = 10;

        //
        // trial logger
        //
        
        private ITaskTrialLogger _trialLogger;

        //
        // summary logger
        //
        
        private ITaskSummaryLogger _summaryLogger;

        //
        // accumulator
        //
        
        private ITaskAccumulator _accumulator;

        //
        // trial
        //
        
        private ITaskTrial _trial;
        /// <summary>
        /// Applied to the trial in ConfigureTrial, before any sequence controller is assigned.
        /// </summary>
        private ITaskTrialConfig _trialConfig;
        /// <summary>
        /// Optional. When set, ConfigureTrial assigns it to the trial; otherwise the trial keeps
        /// whatever controller it already had.
        /// </summary>
        private CoreSequence.ITrialSequenceController _trialSequenceController;

        //
        // stimulus
        //
        
        private ITaskStimulus _stimulus;
        /// <summary>
        /// Applied to the stimulus after the stimulus presenter and view have been wired.
        /// </summary>
        private ITaskStimulusConfig _stimulusConfig;

        //
        // stimulus presenter
        //
        
        private ITaskViewPresenter _stimulusViewPresenter;
        /// <summary>
        /// Applied in ConfigureStimulusPresenter, which runs before the stimulus view is
        /// configured.
        /// </summary>
        private ITaskViewPresenterConfig _stimulusViewPresenterConfig;

        //
        // stimulus view
        //
        
        private ITaskView _stimulusView;
        /// <summary>
        /// Applied in ConfigureStimulusView, the last step of stimulus configuration.
        /// </summary>
        private ITaskViewConfig _stimulusViewConfig;
        /// <summary>
        /// Passed to the stimulus view on each build; it stays null unless it was set or
        /// BuildStimulusPresenterViewElements is overridden.
        /// </summary>
        private ITaskViewElements _stimulusViewElements;

        //
        // item configurator
        //
        
        private ITaskItemConfigurator _itemConfigurator;
        /// <summary>
        /// Applied only when an item configurator was set, because none is created by default.
        /// </summary>
        private ITaskItemConfiguratorConfig _itemConfiguratorConfig;

        //
        // response
        //
        
        private ITaskResponse _response;
        /// <summary>
        /// Applied in ConfigureResponse, before the responder and response view are configured.
        /// </summary>
        private ITaskResponseConfig _responseConfig;

        //
        // responder
        //
        
        private ITaskResponder _responder;
        /// <summary>
        /// Applied to the responder in ConfigureResponder.
        /// </summary>
        private ITaskResponderConfig _responderConfig;

        //
        // response view
        //
        
        private ITaskView _responseView;
        /// <summary>
        /// Applied to the response view in ConfigureResponseView, the final step of Confgure.
        /// </summary>
        private ITaskViewConfig _responseViewConfig;
        /// <summary>
        /// Passed to the response view on every build and may be null.
        /// </summary>
        private ITaskViewElements _responseViewElements;
        
        // Configuration
        public virtual ITask Build(ITaskBuilderConfig builderConfig) {
            // Stored so that Rebuild can reuse it when it is called with null.
            _builderConfig = builderConfig;

            // Building the task first also builds its view presenter, task view and elements, and
            // attaches the item configurator.
            var task = BuildTask();

            // Algorithm
            task.Algorithm = BuildAlgorithm();

            // Trial
            task.Trial = BuildTrial();
            // The stimulus and response are attached to the trial, so the trial must be assigned
            // to the task before these two lines run.
            task.Trial.Stimulus = BuildStimulus();
            // Building the response also builds the responder and the response view below it.
            task.Trial.Response = BuildResponse();
            
            // Trial logger
            task.TrialLogger = BuildTrialLogger();
            
            // Summary logger
            task.TaskSummaryLogger = BuildSummaryLogger();
            
            // Accumulator
            task.TaskAccumulator = BuildAccumulator();

            // Intro
            task.IntroActivity = BuildTaskIntro();

            // Outro
            task.OutroActivity = BuildTaskOutro();
            
            // Configuration runs only after every part has been created and wired, so each
            // Configure call sees the whole graph already in place.
            Confgure(builderConfig);
            return task;
        }

        // Configuration
        public virtual ITask Rebuild(ITaskBuilderConfig builderConfig)
        {
            // Rebuild needs an existing task, from an earlier Build or from SetTask; otherwise it
            // returns null and builds nothing.
            if (_task == null) { return null; }
            
            // A null argument keeps the builder config stored by the previous Build.
            if(builderConfig != null) {
                _builderConfig = builderConfig;
            }
            
            // Build reuses every stored instance, so this rewires and reconfigures the same task
            // rather than creating a new one.
            return Build(_builderConfig);
        }
        
        // Configuration
        protected virtual ITaskBuilder Confgure(ITaskBuilderConfig builderConfig) {
            // Each Configure* step below applies its config only when both the component and its
            // config are non-null, so a missing config never causes an error here.
            ConfigureTask();

            // Presenter (this presents task view, configure view before config presenter)
            ConfigureTaskViewPresenter();
            
            // View (this should configure view before any config of the view element(s))
            ConfigureTaskView();

            // The intro and outro steps also configure their views.
            ConfigureTaskIntro();
            
            ConfigureTaskOutro();

            // Runs before the algorithm and trial are configured, and does nothing when no item
            // configurator was set.
            ConfigureItemConfigurator();
            
            // May install the default sequence config of length 10 before the algorithm is
            // configured.
            ConfigureAlgorithm();
            
            // The trial is configured before its stimulus and response, and the stimulus chain
            // before the response chain.
            ConfigureTrial();
            ConfigureStimulus();
            // - presenter
            ConfigureStimulusPresenter();
            // - view
            ConfigureStimulusView();
            
            ConfigureResponse();
            ConfigureResponder();
            // - view
            ConfigureResponseView();

            // Returns the builder itself; Build ignores this value and returns the task.
            return this;
        }
        
        //
        // task
        //
        
        // Task
        protected virtual ITask BuildTask()
        {
            // A task supplied through SetTask is kept; a new GeneralTask is created only when none
            // exists yet.
            if (_task == null)
            {
                _task = new GeneralTask();
            }

            // The presenter chain is rebuilt on every call, so a view or elements replaced through
            // a setter are picked up by Rebuild.
            _task.TaskViewPresenter = BuildTaskViewPresenter();
            // Null unless SetItemConfigurator was called, because there is no default item
            // configurator.
            _task.ItemConfigurator = BuildItemConfigurator();
            return _task;
        }

        public virtual ITaskBuilder ConfigureTask() {
            
            // Requires that the task was built or set and that a task config was supplied.
            if (_task != null && _taskConfig != null)
            {
                _task.Configure(_taskConfig);
            }
            
            return this;
        }

        /// <summary>
        /// This must be called before Build to take effect; it also lets Rebuild run without an
        /// earlier Build.
        /// </summary>
        public virtual ITaskBuilder SetTask(ITask task)
        {
            _task = task;
            return this;
        }
        
        public virtual ITaskBuilder SetTaskConfig(ITaskConfig taskConfig) {
            _taskConfig = taskConfig;
            return this;
        }

        //
        // task - presenter
        //
        
        protected virtual ITaskViewPresenter BuildTaskViewPresenter()
        {
            // A presenter set through SetTaskPresenter is kept; otherwise a
            // GeneralTaskViewPresenter is created once and reused.
            if (_taskViewPresenter == null) {
                _taskViewPresenter = new GeneralTaskViewPresenter();
            }

            // The presenter is given a freshly resolved view each time, which may be one supplied
            // through SetTaskView.
            _taskViewPresenter.TaskView = BuildTaskView();
            return _taskViewPresenter;
        }
        
        public virtual ITaskBuilder ConfigureTaskViewPresenter() {
            
            // This runs before ConfigureTaskView, so the presenter's config is applied before the
            // view's config.
            if (_taskViewPresenter != null && _taskViewPresenterConfig != null)
            {
                _taskViewPresenter.Configure(_taskViewPresenterConfig);
            }
            
            return this;
        }

        public virtual ITaskBuilder SetTaskPresenter(ITaskViewPresenter presenter)
        {
            _taskViewPresenter = presenter;
            return this;
        }
        
        public virtual ITaskBuilder SetTaskPresenterConfig(ITaskViewPresenterConfig config)
        {
            _taskViewPresenterConfig = config;
            return this;
        }
        
        //
        // task - view
        //
        
        // Task View
        protected virtual ITaskView BuildTaskView()
        {
            // A GeneralTaskView is created only when no view was set.
            if (_taskView == null) {
                _taskView = new GeneralTaskView();
            }

            // The elements may be null when none were supplied.
            _taskView.SetElements(BuildTaskViewElements());
            return _taskView;
        }
        
        public virtual ITaskBuilder ConfigureTaskView() {
            
            if (_taskView != null && _taskViewConfig != null)
            {
                _taskView.Configure(_taskViewConfig);
            }
            
            return this;
        }

        public virtual ITaskBuilder SetTaskView(ITaskView taskView)
        {
            _taskView = taskView;
            return this;
        }
        
        public virtual ITaskBuilder SetTaskViewConfig(ITaskViewConfig config) {
            _taskViewConfig = config;
            return this;
        }

        // Task View Elements
        protected virtual ITaskViewElements BuildTaskViewElements()
        {
            // Returns the stored elements or null; override this to create elements at build time.
            return _taskViewElements;
        }

        public virtual ITaskBuilder SetTaskViewElements(ITaskViewElements taskViewElements)
        {
            _taskViewElements = taskViewElements;
            return this;
        }
        
        //
        // intro activity
        //
        
        protected virtual ITaskActivity BuildTaskIntro()
        {
            // There is no default intro: without SetTaskIntro this returns null, the task's intro
            // activity is set to null, and no intro view is built.
            if (_taskIntro == null) { return _taskIntro; }

            // The intro view is resolved only when an intro exists.
            _taskIntro.View = BuildTaskIntroView();
            return _taskIntro;
        }
        
        public virtual ITaskBuilder ConfigureTaskIntro() {
            
            if (_taskIntro != null && _taskIntroConfig != null)
            {
                _taskIntro.Configure(_taskIntroConfig);
            }

            // The intro view is configured even when no intro activity exists, as long as a view
            // was set.
            ConfigureTaskIntroView();
            
            return this;
        }
        
        public virtual ITaskBuilder SetTaskIntro(ITaskActivity intro)
        {
            _taskIntro = intro;
            return this;
        }
        
        public virtual ITaskBuilder SetTaskIntroConfig(ITaskActivityConfig introConfig) {
            _taskIntroConfig = introConfig;
            return this;
        }

        // intro activity view
        protected virtual ITaskView BuildTaskIntroView()
        {
            // A GeneralTroActivityView is created when no intro view was set; this method is only
            // reached when an intro exists.
            if (_taskIntroView == null) {
                _taskIntroView = new GeneralTroActivityView();
            }
            
            // Elements are passed through unchanged and may be null.
            _taskIntroView.SetElements(_taskIntroViewElements);
            return _taskIntroView;
        }

        public virtual ITaskBuilder ConfigureTaskIntroView()
        {
            if (_taskIntroView != null && _taskIntroViewConfig != null)
            {
                _taskIntroView.Configure(_taskIntroViewConfig);
            }
            
            return this;
        }

        public virtual ITaskBuilder SetTaskIntroView(ITaskView introView)
        {
            _taskIntroView = introView;
            return this;
        }

        public virtual ITaskBuilder SetTaskIntroViewConfig(ITaskViewConfig introViewConfig)
        {
            _taskIntroViewConfig = introViewConfig;
            return this;
        }

        public virtual ITaskBuilder SetTaskIntroViewElements(ITaskViewElements introViewElements)
        {
            _taskIntroViewElements = introViewElements;
            return this;
        }
        
        //
        // outro activity
        //
        
        protected virtual ITaskActivity BuildTaskOutro()
        {
            // Same as the intro: with no outro set, this returns null and skips the view.
            if (_taskOutro == null) { return _taskOutro; }

            _taskOutro.View = BuildTaskOutroView();
            return _taskOutro;
        }
        
        public virtual ITaskBuilder ConfigureTaskOutro() {
            
            if (_taskOutro != null && _taskOutroConfig != null)
            {
                _taskOutro.Configure(_taskOutroConfig);
            }

            ConfigureTaskOutroView();
            
            return this;
        }
        
        public virtual ITaskBuilder SetTaskOutro(ITaskActivity outro)
        {
            _taskOutro = outro;
            return this;
        }
        
        public virtual ITaskBuilder SetTaskOutroConfig(ITaskActivityConfig outroConfig) {
            _taskOutroConfig = outroConfig;
            return this;
        }

        // outro activity view
        protected virtual ITaskView BuildTaskOutroView()
        {
            // A GeneralTroActivityView is created when no outro view was set.
            if (_taskOutroView == null) {
                _taskOutroView = new GeneralTroActivityView();
            }
            
            // The stored outro elements are passed through unchanged, null included.
            _taskOutroView.SetElements(_taskOutroViewElements);
            return _taskOutroView;
        }

        public virtual ITaskBuilder ConfigureTaskOutroView()
        {
            if (_taskOutroView != null && _taskOutroViewConfig != null)
            {
                _taskOutroView.Configure(_taskOutroViewConfig);
            }
            
            return this;
        }

        public virtual ITaskBuilder SetTaskOutroView(ITaskView outroView)
        {
            _taskOutroView = outroView;
            return this;
        }

        public virtual ITaskBuilder SetTaskOutroViewConfig(ITaskViewConfig outroViewConfig)
        {
            _taskOutroViewConfig = outroViewConfig;
            return this;
        }

        public virtual ITaskBuilder SetTaskOutroViewElements(ITaskViewElements outroViewElements)
        {
            _taskOutroViewElements = outroViewElements;
            return this;
        }

        //
        // trial algorithm
        //
        
        // Algorithm
        protected virtual ITaskAlgorithm BuildAlgorithm()
        {
            // The default algorithm is a SimpleSequenceAlgorithm, created once and then reused.
            if (_algorithm == null)
            {
                _algorithm = new SimpleSequenceAlgorithm();
            }

            return _algorithm;
        }

        public virtual ITaskBuilder ConfigureAlgorithm()
        {
            // This does nothing before an algorithm exists, which in Build order never happens
            // because BuildAlgorithm runs first.
            if (_algorithm == null) { return this; }
            
            // Example: with neither SetAlgorithm nor SetAlgorithmConfig called, the default
            // algorithm receives SimpleSequenceAlgorithmConfig(10). The default is stored in the
            // field, so later rebuilds keep it.
            if (_algorithm is SimpleSequenceAlgorithm && _algorithmConfig == null)
            {
                _algorithmConfig = new SimpleSequenceAlgorithmConfig(kDEFAULT_TRIAL_COUNT);
            }

            // A custom algorithm with no config set is left unconfigured.
            if (_algorithmConfig == null) { return this; }
            
            _algorithm.Configure(_algorithmConfig);
            return this;
        }

        public virtual ITaskBuilder SetAlgorithm(ITaskAlgorithm algorithm)
        {
            _algorithm = algorithm;
            return this;
        }
        
        public virtual ITaskBuilder SetAlgorithmConfig(ITaskAlgorithmConfig algorithmConfig)
        {
            _algorithmConfig = algorithmConfig;
            return this;
        }

        //
        // trial
        //
        
        // Trial
        protected virtual ITaskTrial BuildTrial()
        {
            // A GeneralTaskTrial is created only when no trial was set; stimulus and response are
            // attached by Build, not here.
            if (_trial == null)
            {
                _trial = new GeneralTaskTrial();
            }
            return _trial;
        }
        
        public virtual ITaskBuilder ConfigureTrial() {
            if (_trial != null)
            {
                if (_trialConfig != null)
                {
                    _trial.Configure(_trialConfig);
                }
                // The controller is assigned after Configure, so it is in place on the trial
                // whatever the config did.
                if (_trialSequenceController != null)
                {
                    _trial.SequenceController = _trialSequenceController;
                }
            }

            return this;
        }

        public virtual ITaskBuilder SetTrial(ITaskTrial trial)
        {
            _trial = trial;
            return this;
        }
        
        public virtual ITaskBuilder SetTrialConfig(ITaskTrialConfig config) {
            _trialConfig = config;
            return this;
        }
        
        public virtual ITaskBuilder SetTrialSequenceController(CoreSequence.ITrialSequenceController sequenceController) {
            _trialSequenceController = sequenceController;
            return this;
        }

        //
        // stimulus
        //
        
        protected virtual ITaskStimulus BuildStimulus()
        {
            // A stimulus set through SetStimulus is kept; otherwise a GeneralTaskStimulus is
            // created once.
            if (_stimulus == null)
            {
                _stimulus = new GeneralTaskStimulus();
            }

            // The stimulus presenter, and through it the stimulus view, is rebuilt each time the
            // stimulus is built.
            _stimulus.Presenter = BuildStimulusPresenter();
            return _stimulus;
        }

        public virtual ITaskBuilder ConfigureStimulus() {
            
            if (_stimulus != null && _stimulusConfig != null)
            {
                _stimulus.Configure(_stimulusConfig);
            }
            
            return this;
        }

        public virtual ITaskBuilder SetStimulus(ITaskStimulus stimulus)
        {
            _stimulus = stimulus;
            return this;
        }

        public virtual ITaskBuilder SetStimulusConfig(ITaskStimulusConfig config)
        {
            _stimulusConfig = config;
            return this;
        }
        
        //
        // stimulus presenter
        //
        
        protected virtual ITaskViewPresenter BuildStimulusPresenter()
        {
            // A separate GeneralTaskViewPresenter from the task's own presenter is created for the
            // stimulus when none was set.
            if (_stimulusViewPresenter == null) { _stimulusViewPresenter = new GeneralTaskViewPresenter(); }
            _stimulusViewPresenter.TaskView = BuildStimulusPresenterView();
            return _stimulusViewPresenter;
        }
        
        public virtual ITaskBuilder ConfigureStimulusPresenter() {
            
            if (_stimulusViewPresenter != null && _stimulusViewPresenterConfig != null)
            {
                _stimulusViewPresenter.Configure(_stimulusViewPresenterConfig);
            }
            return this;
        }

        public virtual ITaskBuilder SetStimulusViewPresenter(ITaskViewPresenter stimulusViewPresenter)
        {
            _stimulusViewPresenter = stimulusViewPresenter;
            return this;
        }
        
        public virtual ITaskBuilder SetStimulusViewPresenterConfig(ITaskViewPresenterConfig config) {
            _stimulusViewPresenterConfig = config;
            return this;
        }
        
        //
        // stimulus view
        //
        
        protected virtual ITaskView BuildStimulusPresenterView()
        {
            // The default stimulus view is a DefaultGeneralTaskStimulusView, not a
            // GeneralTaskView.
            if (_stimulusView == null) { _stimulusView = new DefaultGeneralTaskStimulusView(); }
            _stimulusView.SetElements(BuildStimulusPresenterViewElements());
            return _stimulusView;
        }
        
        public virtual ITaskBuilder ConfigureStimulusView() {
            
            if (_stimulusView != null && _stimulusViewConfig != null)
            {
                _stimulusView.Configure(_stimulusViewConfig);
            }
            return this;
        }

        public virtual ITaskBuilder SetStimulusView(ITaskView stimulusView)
        {
            _stimulusView = stimulusView;
            return this;
        }
        
        public virtual ITaskBuilder SetStimulusViewConfig(ITaskViewConfig config) {
            _stimulusViewConfig = config;
            return this;
        }
        
        /// <summary>
        /// Returns the stored stimulus elements or null; override this to create them at build
        /// time.
        /// </summary>
        protected virtual ITaskViewElements BuildStimulusPresenterViewElements()
        {
            return _stimulusViewElements;
        }

        public virtual ITaskBuilder SetStimulusViewElements(ITaskViewElements stimulusViewElements)
        {
            _stimulusViewElements = stimulusViewElements;
            return this;
        }
        
        //
        // item configurator
        //
        
        protected virtual ITaskItemConfigurator BuildItemConfigurator()
        {
            // No default exists: this returns whatever SetItemConfigurator stored, possibly null.
            return _itemConfigurator;
        }
        
        public virtual ITaskBuilder ConfigureItemConfigurator() {
            
            if (_itemConfigurator != null && _itemConfiguratorConfig != null)
            {
                _itemConfigurator.Configure(_itemConfiguratorConfig);
            }
            return this;
        }

        public virtual ITaskBuilder SetItemConfigurator(ITaskItemConfigurator configurator)
        {
            _itemConfigurator = configurator;
            return this;
        }
        
        public virtual ITaskBuilder SetItemConfiguratorConfig(ITaskItemConfiguratorConfig config) {
            _itemConfiguratorConfig = config;
            return this;
        }

        //
        // response
        //
        
        // Response
        protected virtual ITaskResponse BuildResponse()
        {
            // A GeneralTaskResponse is created when none was set, and its responder is rebuilt
            // every time.
            if (_response == null) { _response = new GeneralTaskResponse(); }
            _response.Responder = BuildResponder();
            return _response;
        }
        
        public virtual ITaskBuilder ConfigureResponse() {
            
            if (_response != null && _responseConfig != null)
            {
                _response.Configure(_responseConfig);
            }
            return this;
        }

        public virtual ITaskBuilder SetResponse(ITaskResponse response)
        {
            _response = response;
            return this;
        }

        // Responder
        protected virtual ITaskResponder BuildResponder()
        {
            if (_responder == null) {
                // The default responder is a GeneralTaskResponder.
                _responder = new GeneralTaskResponder();
            }

            // The responder, not the response, owns the response view.
            _responder.TaskView = BuildResponseView();
            return _responder;
        }
        
        public virtual ITaskBuilder ConfigureResponder() {
            
            if (_responder != null && _responderConfig != null)
            {
                _responder.Configure(_responderConfig);
            }
            return this;
        }

        public virtual ITaskBuilder SetResponder(ITaskResponder responder)
        {
            _responder = responder;
            return this;
        }
        
        public virtual ITaskBuilder SetResponderConfig(ITaskResponderConfig config) {
            _responderConfig = config;
            return this;
        }
        
        // Response View
        protected virtual ITaskView BuildResponseView()
        {
            if (_responseView == null) {
                // The default response view is a GeneralTaskResponseView.
                _responseView = new GeneralTaskResponseView();
            }
            
            _responseView.SetElements(BuildResponseViewElements());
            return _responseView;
        }
        
        public virtual ITaskBuilder ConfigureResponseView() {
            
            if (_responseView != null && _responseViewConfig != null)
            {
                _responseView.Configure(_responseViewConfig);
            }
            return this;
        }

        public virtual ITaskBuilder SetResponseView(ITaskView responseView)
        {
            _responseView = responseView;
            return this;
        }
        
        public virtual ITaskBuilder SetResponseViewConfig(ITaskViewConfig config) {
            _responseViewConfig = config;
            return this;
        }

        // Response View Elements
        protected virtual ITaskViewElements BuildResponseViewElements()
        {
            // Returns the stored response elements or null; override this to create them.
            return _responseViewElements;
        }

        public virtual ITaskBuilder SetResponseViewElements(ITaskViewElements responseViewElements)
        {
            _responseViewElements = responseViewElements;
            return this;
        }
        
        //
        // trial logger
        //
        
        protected virtual ITaskTrialLogger BuildTrialLogger()
        {
            // The default trial logger is a GeneralTaskTrialLogger, created once and reused across
            // rebuilds.
            if (_trialLogger == null)
            {
                _trialLogger = new GeneralTaskTrialLogger();
            }

            return _trialLogger;
        }
        
        public virtual ITaskBuilder SetTrialLogger(ITaskTrialLogger trialLogger)
        {
            _trialLogger = trialLogger;
            return this;
        }
        
        //
        // summary logger
        //
        
        protected virtual ITaskSummaryLogger BuildSummaryLogger()
        {
            // The default summary logger is a GeneralTaskSummaryLogger.
            if (_summaryLogger == null)
            {
                _summaryLogger = new GeneralTaskSummaryLogger();
            }

            return _summaryLogger;
        }
        
        public virtual ITaskBuilder SetSummaryLogger(ITaskSummaryLogger summaryLogger)
        {
            _summaryLogger = summaryLogger;
            return this;
        }

        //
        // accumulator
        //
        
        protected virtual ITaskAccumulator BuildAccumulator()
        {
            // The default GeneralTaskAccumulator ignores added data, and its Output returns null.
            if (_accumulator == null)
            {
                _accumulator = new GeneralTaskAccumulator();
            }

            return _accumulator;
        }
        
        public virtual ITaskBuilder SetAccumulator(ITaskAccumulator accumulator)
        {
            _accumulator = accumulator;
            return this;
        }
    }
}
