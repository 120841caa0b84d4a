/*
 * Assessment builder variant for the Assessment task-only mode. Trials come from the "taskOnly"
 * dataset, and the task runs without any intro because all four intro hooks return null.
 */
using TaskPattern;
using EFMat;
using EFMatCongruency;
using EFMatSoftwareTutorial;
using Stimuli;

namespace EFMatFlanker
{
    public class EFMatFlankerTaskOnlyTaskBuilder : EFMatFlankerAssessmentTaskBuilder
    {
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("taskOnly");
        }

        // No Intro
        protected override GeneralTask UseTask() { return new EFMatFlankerTask(); }
        protected override ITaskActivity UseTaskIntro() { return null; }
        protected override ITaskActivityConfig UseTaskIntroConfig() { return null; }
        protected override ITaskView UseTaskIntroView() { return null; }
        protected override ITaskViewElements UseTaskIntroViewElements() { return null; }
    }
}
