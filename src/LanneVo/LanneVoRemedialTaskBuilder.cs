/*
 * Builds the remedial block from the practice builder with four swaps: the remedial task, whose
 * practice never fails, the "remedial" dataset, and a tutorial tros and its config in place of the
 * base ones.
 */
using JALVOTIA;
using JALVOTIA.Core;
using TaskPattern;

namespace NewLanneVo
{
	public class LanneVoRemedialTaskBuilder : LanneVoPracticeTaskBuilder
	{
		protected override GeneralTask UseTask()
		{
			return new LanneVoRemedialTask();
		}

		protected override LanneVoDataset UseDataset(LanneVoDataSource dataSource)
		{
			return dataSource.DatasetWithKey("remedial");
		}

		protected override CoreTP.ICoreTaskTros UseCoreTaskTros()
		{
			return new JALVOTIA.JalvotiaTutorialTros();
		}

		protected override CoreTP.ICoreTaskTrosConfig UseCoreTaskTrosConfig()
		{
			JalvotiaTutorialsTrosConfig config = new JalvotiaTutorialsTrosConfig();
			config.tutorialKeys = new string[] { "remedial" };

			return config;
		}
	}
}
