/*
 * Sets up the assessment, practice and remedial Sternberg tasks. After the base setup it stores
 * the data source on the task config. It also stores a dataset chosen by the virtual UseDataset
 * and the first stimulus set, then attaches an item configurator and its config. Subclasses change
 * only the dataset key, task type and tutorial keys.
 */
using CoreTP;
using JALVOTIA;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace NewDmccSternberg
{
    public class DmccSternbergAssessmentTaskBuilder : DmccSternbergBaseTaskBuilder
    {
        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();

            _taskConfig.dataSource = _dataSource;

            // This is a virtual call, so the practice and remedial builders swap the dataset while
            // reusing this whole sequence.
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);

            _taskConfig.stimulusSet = (_viewElements as DmccSternbergTaskControllerViewElements).stimulusSets[0];

            builder.SetTaskConfig(_taskConfig);

            string key = "";
            builder.SetItemConfigurator(ItemConfiguratorWithKey(key));
            // Must come after the dataset and stimulus set are assigned above, because
            // ItemConfiguratorConfig reads both from the task config.
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));

            return builder;
        }

        protected override DmccSternbergDataset UseDataset(DmccSternbergDataSource dataSource)
        {
            return dataSource.DatasetWithKey("default");
        }

        #region tutorial overrides

        protected override ICoreTaskTros UseCoreTaskTros()
        {
            return new JalvotiaTutorialTros();
        }

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            JalvotiaTutorialsTrosConfig config = new JalvotiaTutorialsTrosConfig
            {
                tutorialKeys = new string[] { "task" }
            };
            return config;
        }

        #endregion

    }
}
