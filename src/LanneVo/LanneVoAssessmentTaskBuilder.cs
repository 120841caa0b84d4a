/*
 * Builds the assessment phase on the shared base wiring. It fills the task config with the data
 * source, the dataset from UseDataset and the first stimulus set, then passes that config and an
 * item configurator for the dataset to the general builder. It also selects the "task" tutorial.
 */
using UnityEngine;
using CoreTP;
using TaskPattern;
using Algorithm.AlgorithmTimeConstraints;
using Algorithm.ItemSelector;
using JALVOTIA.Core;
using JALVOTIA;

namespace NewLanneVo
{
    public class LanneVoAssessmentTaskBuilder : LanneVoBaseTaskBuilder
    {
        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();

            _taskConfig.dataSource = _dataSource;
            // UseDataset is virtual, so a subclass calling this method (the practice builder) gets
            // its own dataset key here instead of "default".
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);

            // The cast needs LanneVoTaskControllerViewElements with at least one stimulus set.
            _taskConfig.stimulusSet = ((LanneVoTaskControllerViewElements)_viewElements).stimulusSets[0];

            builder.SetTaskConfig(_taskConfig);

            string taskType = "";
            builder.SetItemConfigurator(ItemConfiguratorWithKey(taskType));
            // Must follow the stimulusSet assignment, because ItemConfiguratorConfig copies
            // stimulusSet out of the task config.
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));

            return builder;
        }

        protected override LanneVoDataset UseDataset(LanneVoDataSource dataSource)
        {
            return dataSource.DatasetWithKey("default");
        }

        protected override ICoreTaskTros UseCoreTaskTros()
        {
            return new MuriTutorialTros();
        }

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            MuriTutorialsTrosConfig config = new MuriTutorialsTrosConfig();
            config.tutorialKeys = new string[1] { "task" };
            return config;
        }
    }
}
