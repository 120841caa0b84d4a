/*
 * Builds the tutorial phase: the assessment builder's setup with tutorial task, views, tros and
 * tros config, and the dataset keyed "tutorial" from the shared data source.
 */
using JALVOTIA;
using JALVOTIA.Core;
using TaskPattern;

namespace NewVelveTor
{
	public class VelveTorTutorialTaskBuilder : VelveTorAssessmentTaskBuilder
	{

		/// <summary>
		/// Returns the inherited base builder unchanged.
		/// </summary>
		protected override CoreGeneralTaskBuilder BaseBuilder ()
		{
			return base.BaseBuilder ();
		}

		protected override GeneralTaskView UseTaskView ()
		{
			return new SolvirelTutorialTaskView ();
		}

		protected override GeneralTask UseTask ()
		{
			return new JalvotiaTutorialTask ();
		}

		protected override GeneralTaskView UseStimulusView ()
		{
			return new JalvotiaTutorialStimulusView ();
		}

		protected override GeneralTaskResponseView UseResponseView ()
		{
			return new JalvotiaTutorialResponseView ();
		}

		protected override CoreTP.ICoreTaskTros UseCoreTaskTros ()
		{
			return new JalvotiaTutorialTros ();
		}

		protected override CoreTP.ICoreTaskTrosConfig UseCoreTaskTrosConfig ()
		{
			JalvotiaTutorialsTrosConfig config = new JalvotiaTutorialsTrosConfig ();
			// The tutorial steps this phase shows, passed as keys to the tutorial tros through its
			// config.
			config.tutorialKeys = new string[] { "stroop-01", "stroop-02", "stroop-03", "stroop-04", "stroop-05" };

			return config;
		}

		/// <summary>
		/// Chooses the "tutorial" dataset in place of the one the assessment builder picks.
		/// </summary>
		protected override VelveTorDataset UseDataset (VelveTorDataSource dataSource)
		{
			return dataSource.DatasetWithKey ("tutorial");
		}
	}
}
