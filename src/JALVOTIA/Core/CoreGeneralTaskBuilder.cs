/*
 * Extends the general task builder so that trial logging, summary logging and accumulation can all
 * live on one shared core task logger. Build creates the task, then its algorithm and trial, and
 * attaches the stimulus and response to that trial. It then wires in the loggers and, for tasks
 * that support it, a tros object built by a separate CoreTaskTrosBuilder, which CoreTask uses for
 * its intro and outro. While a core task logger is set, the logger setters and build methods below
 * read and write that logger's properties; otherwise they fall back to the base builder.
 */
using TaskPattern;

using CoreTP;

namespace JALVOTIA.Core {
	public class CoreGeneralTaskBuilder : GeneralTaskBuilder {
		
		CoreTaskTrosBuilder _coreTaskTrosBuilder;
		
		public CoreTaskTrosBuilder CoreTrosBuilder {
			get { return _coreTaskTrosBuilder; }
		}
		
		protected ICoreTaskLogger _taskLogger;
		
		public override ITask Build(ITaskBuilderConfig builderConfig) {
			
			_builderConfig = builderConfig;
			
			ITask task = BuildTask();
			
			task.Algorithm = BuildAlgorithm();
			task.Trial = BuildTrial();
			
			// The trial has to be built first, because the stimulus and response are assigned onto
			// task.Trial.
			task.Trial.Stimulus = BuildStimulus();
			task.Trial.Response = BuildResponse();
			
			// BuildTaskLogger creates a CoreTaskLogger when none was set, and it runs before the
			// three builds below so that they attach their objects to that logger.
			if (task is ICoreTask) {
				((ICoreTask)task).TaskLogger = BuildTaskLogger();
			}
			
			task.TrialLogger = BuildTrialLogger();
			task.TaskSummaryLogger = BuildSummaryLogger();
			task.TaskAccumulator = BuildAccumulator();
			
			if (task is ISupportsCoreTaskTros) {
				((ISupportsCoreTaskTros)task).TaskTros = BuildCoreTaskTros();
			}
			
			task.IntroActivity = BuildTaskIntro();
			task.OutroActivity = BuildTaskOutro();
			
			Confgure(builderConfig);
			
			return task;
		}
		
		public void SetCoreTaskTrosBuilder(CoreTaskTrosBuilder trosBuilder) {
			_coreTaskTrosBuilder = trosBuilder;
		}
		
		protected virtual ICoreTaskTros BuildCoreTaskTros() {
			// Without a tros builder from SetCoreTaskTrosBuilder, the task gets a null tros, and
			// CoreTask then keeps the base intro and outro.
			if (_coreTaskTrosBuilder == null) { return null; }
			return _coreTaskTrosBuilder.BuildCoreTaskTros();
		}
		
		protected virtual ICoreTaskLogger BuildTaskLogger() {
			if (_taskLogger == null) { _taskLogger = new CoreTaskLogger(); }
			return _taskLogger;
		}
		
		// SetTaskLogger
		public virtual ITaskBuilder SetTaskLogger(ICoreTaskLogger taskLogger) {
			_taskLogger = taskLogger;
			return this;
		}
		
		/// <summary>
		/// With a core logger, a missing trial logger is created and stored on that logger, so the
		/// task and the logger share one instance; the summary logger and accumulator builds below
		/// follow the same pattern.
		/// </summary>
		protected override ITaskTrialLogger BuildTrialLogger() {
			if (_taskLogger != null) {
				if (_taskLogger.TrialLogger == null) { _taskLogger.TrialLogger = new GeneralTaskTrialLogger(); }
				return _taskLogger.TrialLogger;
			}
			
			return base.BuildTrialLogger();
		}

		/// <summary>
		/// Set calls reach the core logger only if SetTaskLogger ran earlier; otherwise the value
		/// stays with the base builder.
		/// </summary>
		public override ITaskBuilder SetTrialLogger(ITaskTrialLogger trialLogger) {
			if (_taskLogger != null) {
				_taskLogger.TrialLogger = trialLogger;
				return this;
			}
			
			return base.SetTrialLogger(trialLogger);
		}
		
		protected override ITaskSummaryLogger BuildSummaryLogger() {
			if (_taskLogger != null) {
				if (_taskLogger.TaskSummaryLogger == null) { _taskLogger.TaskSummaryLogger = new GeneralTaskSummaryLogger(); }
				return _taskLogger.TaskSummaryLogger;
			}
			
			return base.BuildSummaryLogger();
		}
		
		public override ITaskBuilder SetSummaryLogger(ITaskSummaryLogger summaryLogger) {
			if (_taskLogger != null) {
				_taskLogger.TaskSummaryLogger = summaryLogger;
				return this;
			}
			return base.SetSummaryLogger(summaryLogger);
		}
		
		protected override ITaskAccumulator BuildAccumulator() {
			if (_taskLogger != null) {
				if (_taskLogger.TaskAccumulator == null) { _taskLogger.TaskAccumulator = new GeneralTaskAccumulator(); }
				return _taskLogger.TaskAccumulator;
			}
			
			return base.BuildAccumulator();
		}
		
		public override ITaskBuilder SetAccumulator(ITaskAccumulator accumulator) {
			if (_taskLogger != null) {
				_taskLogger.TaskAccumulator = accumulator;
				return this;
			}
			
			return base.SetAccumulator(accumulator);
		}
	};
	
}
