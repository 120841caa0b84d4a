using JALVOTIA;
using CoreTP;
using JALVOTIA.Core;
using NewMuriHub;

namespace NewDmccSternberg
{
  /// <summary>
  /// Routes the Sternberg task through its tasks provider and the remedial task runner.
  /// </summary>
  public class DmccSternbergTaskController : MuriRoutedController
  {
    protected override ITasksProvider CreateTasksProvider()
    {
      return new DmccSternbergTasksProvider();
    }

    protected override ITaskRunner CreateTaskRunner()
    {
      return new RemedialTaskRunner();
    }
  }

  /// <summary>
  /// The assessment alone, without tutorial screens.
  /// </summary>
  public class DmccSternbergTaskOnlyTaskBuilder : DmccSternbergAssessmentTaskBuilder
  {
    protected override ICoreTaskTros UseCoreTaskTros()
    {
      return null;
    }
  }

  /// <summary>
  /// The tutorial block: its "tutorial" screen and no trials.
  /// </summary>
  public class DmccSternbergTutorialTaskBuilder : DmccSternbergAssessmentTaskBuilder
  {
    protected override TaskPattern.GeneralTask UseTask()
    {
      return new JalvotiaTutorialTask();
    }

    protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
    {
      return new JalvotiaTutorialsTrosConfig { tutorialKeys = new string[] { "tutorial" } };
    }
  }
}
