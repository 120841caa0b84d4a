/*
 * Builds the remedial block. It keeps the practice builder's fixed-length sequence and
 * progress-free view, but swaps in the remedial task, the remedial dataset and the remedial
 * tutorial key.
 */
using JALVOTIA;
using JALVOTIA.Core;
using TaskPattern;

namespace NewVelveTor
{
	public class VelveTorRemedialTaskBuilder : VelveTorPracticeTaskBuilder
	{
		protected override GeneralTask UseTask()
		{
			return new VelveTorRemedialTask();
		}

		protected override VelveTorDataset UseDataset(VelveTorDataSource dataSource)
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
