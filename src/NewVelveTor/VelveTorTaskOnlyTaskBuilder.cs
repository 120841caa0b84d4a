/*
 * Builds the task-only phase: the assessment builder's setup, but with a task-only task and the
 * dataset keyed "default".
 */
using JALVOTIA.Core;
using TaskPattern;

namespace NewVelveTor
{
	public class VelveTorTaskOnlyTaskBuilder : VelveTorAssessmentTaskBuilder
	{
		protected override GeneralTask UseTask()
		{
			return new VelveTorTaskOnlyTask();
		}

		protected override VelveTorDataset UseDataset(VelveTorDataSource dataSource)
		{
			return dataSource.DatasetWithKey("default");
		}
	}
}
