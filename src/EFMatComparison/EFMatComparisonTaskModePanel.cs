/*
 * Starts a number comparison stage from its stage info and scripting context. BeginTask stores the
 * logging metadata and then calls the base panel's start. CreateController builds the controller's
 * config from the scene's view elements and a task config. CreateTaskConfig fills that task config
 * from the stage info and a newly configured data source.
 */
using EFMat;
using RALNOFEN.Scripting;
using Stimuli;
using UnityEngine;

namespace EFMatComparison
{
	/// <summary>
	/// The panel of a comparison stage: draws the stage's number pairs, copies its settings into
	/// the task config and runs the comparison controller on the scene's view elements.
	/// </summary>
	public class EFMatComparisonTaskModePanel : EFMatTaskModePanel
	{
		[SerializeField] protected EFMatComparisonTaskControllerViewElements controllerViewElements;

		protected override EFMatGeneralTaskController CreateController()
		{
			var controllerConfig = new EFMatComparisonTaskControllerConfig()
			{
				viewElements = controllerViewElements,
				taskConfg = CreateTaskConfig()
			};

			return new EFMatComparisonTaskController().Configure(controllerConfig) as EFMatComparisonTaskController;
		}

		private EFMatComparisonTaskConfig CreateTaskConfig()
		{
			var stageInfo = baseStageInfo as EFMatComparisonTaskStageInfo;

			// The pairs of every set are drawn here, once for each task config. With PracticePairs
			// 4 and AssessmentPairs 20, the practice and remedial sets get 4 pairs each and the
			// assessment gets 20.
			var dataSource = new EFMatComparisonDataSource();
			dataSource.Configure(new EFMatComparisonDataSourceConfig()
			{
				stimType = stageInfo.StimType,
				practicePairs = stageInfo.PracticePairs,
				assessmentPairs = stageInfo.AssessmentPairs
			});

			return new EFMatComparisonTaskConfig()
			{
				LoggingMeta = _loggingMeta,
				dataSource = dataSource,
				enablePractice = stageInfo.EnablePractice,
				enableRemedial = stageInfo.EnableRemedial,
				practiceErrorsForRemedial = stageInfo.PracticeErrorsForRemedial,
				TimingConfig = new EFMatComparisonTimingConfig()
				{
					feedbackTime = (float)stageInfo.FeedbackTime
				},
			};
		}

		public void BeginTask(EFMatComparisonTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
		{
			// This is set before BeginEFMatTask because CreateTaskConfig copies _loggingMeta into
			// the task config.
			_loggingMeta = new EFMatLoggingMeta()
			{
				serializedBatteryStageInfo = baseStageInfo.Serialize(),
				serializedScriptingContext = scriptContext.Serialize()
			};

			BeginEFMatTask(baseStageInfo, scriptContext);

			ShowQuitPanel();
		}
	}
}
