/*
 * Builds the stand-alone assessment from the assessment builder, swapping in the task-only task
 * and the "default" dataset.
 */
using JALVOTIA.Core;
using TaskPattern;

namespace NewLanneVo
{
	public class LanneVoTaskOnlyTaskBuilder : LanneVoAssessmentTaskBuilder
	{
		protected override GeneralTask UseTask()
		{
			return new LanneVoTaskOnlyTask();
		}

		protected override LanneVoDataset UseDataset(LanneVoDataSource dataSource)
		{
			return dataSource.DatasetWithKey("default");
		}
	}
}
