/*
 * Builds the practice block by reusing the assessment path with the practice dataset. It then runs
 * exactly that dataset's number of trials, with a task view that shows no progress.
 */
using JALVOTIA;
using JALVOTIA.Core;
using TaskPattern;

namespace NewVelveTor
{
	public class VelveTorPracticeTaskBuilder : VelveTorAssessmentTaskBuilder
	{

		protected override CoreGeneralTaskBuilder BaseBuilder ()
		{
			CoreGeneralTaskBuilder builder = base.BaseBuilder ();

			// The count comes from the dataset chosen by the override below. For example, 6
			// practice items give a 6-trial sequence. A null dataset makes this line throw.
			int trialCount = _taskConfig.dataset.Trials.Count;
			builder.SetAlgorithmConfig (UseSimpleSequenceAlgorithmConfig (trialCount));
			builder.SetTaskViewConfig (UseTaskViewConfig ());

			return builder;
		}

		protected override GeneralTask UseTask ()
		{
			return new VelveTorPracticeTask ();
		}

		protected override VelveTorDataset UseDataset (VelveTorDataSource dataSource)
		{
			return dataSource.DatasetWithKey ("practice");
		}

		protected override CoreTP.ICoreTaskTros UseCoreTaskTros ()
		{
			return new JALVOTIA.JalvotiaTutorialTros ();
		}

		protected override CoreTP.ICoreTaskTrosConfig UseCoreTaskTrosConfig ()
		{
			JalvotiaTutorialsTrosConfig config = new JalvotiaTutorialsTrosConfig ();
			config.tutorialKeys = new string[] { "practice" };

			return config;
		}
	}
}
