/*
 * Assessment builder that fills the shared task config with the data source, a dataset chosen by
 * the config's datasetId, and the first stimulus set. It then hands item configuration to the
 * builder and uses a tutorial tros keyed to "task".
 */
using CoreTP;
using JALVOTIA;
using JALVOTIA.Core;
using UnityEngine;

namespace NewMuriMulti
{
    public class MuriMultiAssessmentTaskBuilder : MuriMultiBaseTaskBuilder
    {
        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
            _taskConfig.dataSource = _dataSource;
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            // Requires MuriMultiTaskControllerViewElements with at least one stimulus set.
            _taskConfig.stimulusSet = ((MuriMultiTaskControllerViewElements)_viewElements).stimulusSets[0];

            builder.SetTaskConfig(_taskConfig);
            
            string stimTypeKey = "";
            // Must follow the dataset and stimulusSet writes above, since ItemConfiguratorConfig
            // reads both from the config.
            builder.SetItemConfigurator(ItemConfiguratorWithKey(stimTypeKey));
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));
            return builder;
        }

        protected override MuriMultiDataset UseDataset(MuriMultiDataSource dataSource)
        {
            return dataSource.DatasetWithKey(_taskConfig.datasetId);
        }

        protected override ICoreTaskTros UseCoreTaskTros()
        {
            return new MuriTutorialTros();
        }

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            var tutorialsTrosConfig = new MuriTutorialsTrosConfig();
            tutorialsTrosConfig.tutorialKeys = new string[]{"task"};
            return tutorialsTrosConfig;
        }
    }
}
