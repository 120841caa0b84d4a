/*
 * Extends the general task builder so that a built task can also carry a tros object produced by
 * an attached CoreTaskTrosBuilder.
 */
using JALVOTIA;
using TaskPattern;
using UnityEngine;

namespace CoreTP
{
    public class CoreTransitionalTaskBuilder : GeneralTaskBuilder
    {

        private CoreTaskTrosBuilder _coreTaskTrosBuilder;
        public CoreTaskTrosBuilder CoreTrosBuilder{
            get {return _coreTaskTrosBuilder;}
        }

        /// <summary>
        /// Trial is assigned before its Stimulus and Response so they have an object to land on.
        /// The tros is set only when the task implements ISupportsCoreTaskTros, and Confgure runs
        /// last, after every part is in place.
        /// </summary>
        public override ITask Build(ITaskBuilderConfig builderConfig)
        {
            _builderConfig = builderConfig;

            var task = BuildTask();

            task.Algorithm = BuildAlgorithm();
            task.Trial = BuildTrial();
            task.Trial.Stimulus = BuildStimulus();
            task.Trial.Response = BuildResponse();
            task.TrialLogger = BuildTrialLogger();
            task.TaskSummaryLogger = BuildSummaryLogger();
            task.TaskAccumulator = BuildAccumulator();

            if(task is ISupportsCoreTaskTros)
            {
                ((ISupportsCoreTaskTros)task).TaskTros = BuildCoreTaskTros();
            }
            task.IntroActivity = BuildTaskIntro();
            task.OutroActivity = BuildTaskOutro();

            Confgure(builderConfig);

            return task;
        }

        public void SetCoreTaskTrosBuilder(CoreTaskTrosBuilder trosBuilder)
        {
            _coreTaskTrosBuilder = trosBuilder;
        }

        protected virtual ICoreTaskTros BuildCoreTaskTros()
        {
            // With no tros builder attached, the task gets a null tros.
            if(_coreTaskTrosBuilder == null) return null;
            return _coreTaskTrosBuilder.BuildCoreTaskTros();
        }
    }
}
