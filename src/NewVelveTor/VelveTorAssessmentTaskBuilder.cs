/*
 * Builds the main VelveTor block on top of the shared builder. It fills the task config with the
 * data source, the dataset from UseDataset and the first stimulus set, then sets the item
 * configurator from them. The practice and remedial builders inherit this path.
 */
using UnityEngine;

using TaskPattern;
using JALVOTIA;
using JALVOTIA.Core;
using CoreTP;
using Algorithm.ItemSelector;
using Algorithm.AlgorithmTimeConstraints;

namespace NewVelveTor
{
	public class VelveTorAssessmentTaskBuilder : VelveTorBaseTaskBuilder
	{

		protected override CoreGeneralTaskBuilder BaseBuilder ()
		{
			CoreGeneralTaskBuilder builder = base.BaseBuilder ();

			this._taskConfig.dataSource = this._dataSource;
			// UseDataset is virtual, so each subclass gets its own dataset here. An unknown key
			// yields null.
			this._taskConfig.dataset = this.UseDataset(this._taskConfig.dataSource);
			this._taskConfig.stimulusSet = ((VelveTorTaskControllerViewElements)this._viewElements).stimulusSets[0];

			builder.SetTaskConfig(this._taskConfig);

			string stimVariant = ""; //stimules variant, not allways used
			builder.SetItemConfigurator (this.ItemConfiguratorWithKey(stimVariant));
			// This must run after stimulusSet is set, because ItemConfiguratorConfig copies that
			// field from the task config.
			builder.SetItemConfiguratorConfig (this.ItemConfiguratorConfig(this._taskConfig.dataset));

			return builder;
		}

		protected override VelveTorDataset UseDataset (VelveTorDataSource dataSource)
		{
			return dataSource.DatasetWithKey ("default");
		}

		protected override ICoreTaskTros UseCoreTaskTros ()
		{
			return new JALVOTIA.JalvotiaTutorialTros ();
		}

		protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig ()
		{
			JalvotiaTutorialsTrosConfig config = new JalvotiaTutorialsTrosConfig ();
			config.tutorialKeys = new string[] { "task" };

			return config;
		}
	}
}
