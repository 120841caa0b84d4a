/*
 * Builds the assessment task with the gamified builder. The task gets a ShallowClone of the task
 * configuration, while BuilderConfig is read from the original configuration.
 */
using RALNOFEN.Parameters.Algorithms;
using EFMat;
using GeneralBattery;
using TaskPattern;

namespace DirectionTask
{
    public class GamifiedDirectionTaskTasks : DirectionTaskTasks
    {
        protected override void CreateAssessmentTask()
        {
            Tasks.Add(new GamifiedDirectionTaskBaseTaskBuilder()
            {
                DataSource       = this.DataSource,
                TaskConfig       = _TaskConfig.ShallowClone(),
                ViewElements     = this.ViewElements,
                BuilderConfig    = this._TaskConfig.BuilderConfig
            }.BuildTask());
        }
    }
}
