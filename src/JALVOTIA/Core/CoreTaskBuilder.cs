/*
 * Builds a task from parts. Each Use method supplies one part, returning either a general default
 * or null, and subclasses override the parts they need. BuildTask runs BaseBuilder, which feeds
 * every part into a new CoreGeneralTaskBuilder and then has that builder build the task from
 * BuilderConfig. The tros parts are added only when UseCoreTaskTros returns non-null, and the
 * intro and outro pieces only when their activity is non-null.
 */
using TaskPattern;
using CoreTP;

namespace JALVOTIA.Core {
	public class CoreTaskBuilder {
		public ITaskDataSource DataSource {get; set;}
		
		public ICoreTaskConfig TaskConfig { get; set; }
		
		public ICoreTaskControllerViewElements ViewElements { get; set; }
		
		public ITaskBuilderConfig BuilderConfig { get; set; }
		
		/// <summary>
		/// A fresh CoreGeneralTaskBuilder is configured on every call, so default parts are new
		/// instances each time.
		/// </summary>
		public virtual ITask BuildTask() {
			return BaseBuilder().Build(BuilderConfig);
		}
		
		protected virtual CoreGeneralTaskBuilder BaseBuilder() {
			CoreGeneralTaskBuilder builder = new CoreGeneralTaskBuilder();
			
			builder.SetTask(UseTask());
			builder.SetTaskView(UseTaskView());
			builder.SetTaskViewElements(UseTaskViewElements());
			
			AddCoreTaskTros(builder);
			
			builder.SetTrial(UseTrial());
			builder.SetTrialSequenceController(UseTrialSequenceController());
			builder.SetStimulusView(UseStimulusView());
			builder.SetStimulusViewElements(UseStimulusViewElements());
			
			builder.SetResponder(UseResponder());
			
			// Timing comes from TaskConfig only when it also implements ITaskTimingConfigSource;
			// otherwise the responder config is built with null timing.
			ITaskTimingConfig timingConfig = TaskConfig is ITaskTimingConfigSource ?
				((ITaskTimingConfigSource)TaskConfig).TimingConfig : null;
			builder.SetResponderConfig(UseResponderConfig(timingConfig));
			builder.SetResponseView(UseResponseView());
			builder.SetResponseViewElements(UseResponseViewElements());
			
			// The logging meta is attached before the logger is handed over. A null logger skips
			// this step and leaves the three setters below on the base builder.
			var taskLogger = UseTaskLogger();
			if (taskLogger != null) {
				taskLogger.SetLoggingMeta(UseLoggingMeta());
			}
			
			// This has to come before the three setters below: with a logger set, they store their
			// objects on that logger rather than on the base builder.
			builder.SetTaskLogger(taskLogger);
			builder.SetTrialLogger(UseTrialLogger());
			builder.SetSummaryLogger(UseSummaryLogger());
			builder.SetAccumulator(UseAccumulator());
			
			return builder;
		}
		
		/// <summary>
		/// By default UseCoreTaskTros returns null, so no tros builder is set and
		/// CoreGeneralTaskBuilder later builds a null tros.
		/// </summary>
		protected virtual void AddCoreTaskTros(CoreGeneralTaskBuilder builder) {
			ICoreTaskTros tros = UseCoreTaskTros();
			if (tros == null) { return; }
			
			// The tros builder is set first, because the lines after it configure it through
			// builder.CoreTrosBuilder.
			builder.SetCoreTaskTrosBuilder(UseCoreTaskTrosBuilder());
			
			builder.CoreTrosBuilder.SetTaskTros(tros);
			builder.CoreTrosBuilder.SetTaskTrosConfig(UseCoreTaskTrosConfig());
			
			AddCoreTaskIntro(builder.CoreTrosBuilder);
			AddCoreTaskOutro(builder.CoreTrosBuilder);
		}
		
		protected virtual ICoreTaskTros UseCoreTaskTros() {
			return null;
		}
		
		protected virtual ICoreTaskTrosConfig UseCoreTaskTrosConfig() {
			return null;
		}
		
		protected virtual CoreTaskTrosBuilder UseCoreTaskTrosBuilder() {
			return new CoreTaskTrosBuilder();
		}
		
		/// <summary>
		/// The activity is passed even when it is null; its config, view, view config and elements
		/// are requested only when it exists.
		/// </summary>
		protected virtual void AddCoreTaskIntro(CoreTaskTrosBuilder builder) {
			ICoreTroActivity activity = UseCoreTaskIntro();
			
			builder.SetTaskIntro(activity);
			
			if (activity != null) {
				builder.SetTaskIntroConfig(UseCoreTaskIntroConfig());
				builder.SetTaskIntroView(UseCoreTaskIntroView());
				builder.SetTaskIntroViewConfig(UseCoreTaskIntroViewConfig());
				builder.SetTaskIntroViewElements(UseCoreTaskIntroViewElements());
			}
		}
		
		protected virtual ICoreTroActivity UseCoreTaskIntro() {
			return null;
		}
		
		protected virtual ICoreTroActivityConfig UseCoreTaskIntroConfig() {
			return null;
		}
		
		protected virtual ICoreTroActivityView UseCoreTaskIntroView() {
			return null;
		}
		
		protected virtual ICoreTroActivityViewConfig UseCoreTaskIntroViewConfig() {
			return null;
		}
		
		protected virtual ICoreTroActivityViewElements UseCoreTaskIntroViewElements() {
			return null;
		}
		
		protected virtual void AddCoreTaskOutro(CoreTaskTrosBuilder builder) {
			ICoreTroActivity activity = UseCoreTaskOutro();
			
			builder.SetTaskOutro(activity);
			
			if (activity != null) {
				builder.SetTaskOutroConfig(UseCoreTaskOutroConfig());
				builder.SetTaskOutroView(UseCoreTaskOutroView());
				builder.SetTaskOutroViewConfig(UseCoreTaskOutroViewConfig());
				builder.SetTaskOutroViewElements(UseCoreTaskOutroViewElements());
			}
		}
		
		protected virtual ICoreTroActivity UseCoreTaskOutro() {
			return null;
		}
		
		protected virtual ICoreTroActivityConfig UseCoreTaskOutroConfig() {
			return null;
		}
		
		protected virtual ICoreTroActivityView UseCoreTaskOutroView() {
			return null;
		}
		
		protected virtual ICoreTroActivityViewConfig UseCoreTaskOutroViewConfig() {
			return null;
		}
		
		protected virtual ICoreTroActivityViewElements UseCoreTaskOutroViewElements() {
			return null;
		}
		
		/*
		* Task
		*/
		
		protected virtual GeneralTask UseTask() {
			// This is the default task; subclasses return their own task type here, such as
			// CoreTask, to get logger and tros handling.
			return new GeneralTask();
		}
		
		protected virtual GeneralTaskView UseTaskView() {
			return new GeneralTaskView();
		}
		
		protected virtual ITaskViewElements UseTaskViewElements() {
			return null;
		}
		
		/*
		* Trial
		*/
		
		# region Trial
		
		protected virtual GeneralTaskTrial UseTrial() {
			return new GeneralTaskTrial();
		}
		
		// A trial that runs its stimulus and response as sequences gets its controller here; null
		// leaves the trial's own flow.
		protected virtual CoreSequence.GeneralTrialSequenceController UseTrialSequenceController() {
			return null;
		}
		
		/*
		* Stimuli
		*/
		
		protected virtual GeneralTaskView UseStimulusView() {
			return new GeneralTaskView();
		}
		
		protected virtual ITaskViewElements UseStimulusViewElements() {
			return null;
		}
		
		/*
		* Responses
		*/
		
		protected virtual GeneralTaskResponder UseResponder() {
			return new GeneralTaskResponder();
		}
		
		/// <summary>
		/// The timing config is kept only if it is a GeneralTaskTimingConfig; any other
		/// implementation, or null, leaves timingConfig null.
		/// </summary>
		protected virtual GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null) {
			var config = new GeneralTaskResponderConfig {
				timingConfig = timingConfig as GeneralTaskTimingConfig
			};

			return config;
		}
		
		/// <summary>
		/// Uses the same as-cast: a keyboard config that is not a
		/// NewGeneralTaskResponseKeyboardInput becomes a null keyboardInputObject.
		/// </summary>
		protected virtual ITaskResponseViewKeyboardInputConfig UseResponseViewKeyboardInputConfig(
			ITaskResponseViewKeyboardInputConfig keyboardConfig = null
		) {
			var keyboardInputConfig = new NewGeneralTaskResponseKeyboardInputConfig {
				keyboardInputObject = keyboardConfig as NewGeneralTaskResponseKeyboardInput
			};

			return keyboardInputConfig;
		}
		
		protected virtual GeneralTaskResponseView UseResponseView() {
			return new GeneralTaskResponseView();
		}
		
		protected virtual ITaskViewElements UseResponseViewElements() {
			return null;
		}
		
		#endregion // Trial
		
		/*
		* Task Output
		*/
		
		// UseLoggingMeta
		protected virtual ICoreTaskLoggingMeta UseLoggingMeta() {
			return null;
		}
		
		// UseTaskLogger
		protected virtual ICoreTaskLogger UseTaskLogger() {
			// The default is a CoreTaskLogger whose hooks do nothing apart from accumulating trial
			// output. Returning null sends the trial logger, summary logger and accumulator to the
			// base builder.
			return new CoreTaskLogger();
		}
		
		// UseTrialLogger
		protected virtual GeneralTaskTrialLogger UseTrialLogger() {
			// The EFMat trial logger, summary logger and accumulator are the defaults for every
			// task built here unless a subclass overrides them.
			return new EFMat.EFMatTrialLogger();
		}
		
		// UseSummaryLogger
		protected virtual GeneralTaskSummaryLogger UseSummaryLogger() {
			return new EFMat.EFMatSummaryLogger();
		}
		
		// UseAccumulator
		protected virtual GeneralTaskAccumulator UseAccumulator() {
			return new EFMat.EFMatAccumulator();
		}
		
		/*
		* Algorithm
		*/
		
		protected SimpleSequenceAlgorithm UseSimpleSequenceAlgorithm() {
			// Non-virtual helpers that subclass Use methods can call to create sequence algorithms
			// and their configs.
			return new SimpleSequenceAlgorithm();
		}
		
		protected SimpleSequenceAlgorithmConfig UseSimpleSequenceAlgorithmConfig(int len) {
			return new SimpleSequenceAlgorithmConfig(len);
		}
		
		protected InfiniteSequenceAlgorithm UseInfiniteSequenceAlgorithm() {
			return new InfiniteSequenceAlgorithm();
		}
		
		// UseAlgorithm
		
		protected virtual ITaskAlgorithm UseAlgorithm() {
			return null;
		}
		
		protected virtual ITaskAlgorithmConfig UseAlgorithmConfig() {
			return null;
		}
		protected virtual ITaskItemConfigurator UseItemConfigurator() {
			return null;
		}
		
		protected virtual ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig() {
			return null;
		}
	}
	
}
