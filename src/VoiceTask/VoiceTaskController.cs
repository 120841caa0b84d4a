/*
 * Drives the voice task. BuildTasks fills a task builder from the controller config, PrepareBegin
 * gives its task list to a VoiceTaskRunner, and DoBegin starts that runner, which reports back
 * through RunnerDone.
 */
using RALNOFEN.UI.Dialogs;
using LightJson;
using TaskPattern;
using UnityEngine;
using UnityEngine.Profiling;

namespace VoiceTask
{
    public class VoiceTaskController : GeneralTaskController
    {
        public VoiceTaskTasks tasksBuilder = null;
        private VoiceTaskRunner tasksRunner;

        protected VoiceTaskControllerConfig _config => Config as VoiceTaskControllerConfig;
        
        protected override void PrepareBegin()
        {
            CreateTasksRunner();
        }

        protected override bool DoBegin()
        {
            // The runner calls RunnerDone once its list is exhausted, and the controller signals
            // completion there.
            tasksRunner.Run(RunnerDone);
            return false;
        }

        private void RunnerDone()
        {
            ControllerDone();
        }

        void CreateTasksRunner()
        {
            tasksRunner = new VoiceTaskRunner()
            {
                Tasks = tasksBuilder.Tasks 
            };
        }

        protected override void BuildTasks()
        {
            // A builder assigned beforehand, such as a GamifiedVoiceTaskTasks, is kept; a plain
            // one is made only when none is set.
            if (tasksBuilder == null)
            {
                // Voice Task Builder
                tasksBuilder = new VoiceTaskTasks()
                {
                    TaskConfig = _config.taskConfig,
                    ViewElements = _config.viewElements
                };
            }
            tasksBuilder.BuildTasks();
        }
    }
}
