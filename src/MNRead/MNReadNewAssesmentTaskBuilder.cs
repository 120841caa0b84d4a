/*
 * Builds the assessment task on top of the shared MNRead builder. After the base builder is set
 * up, it stores the data source and the "assessment" dataset in the task config. It then installs
 * an item configurator configured with that dataset and the config's stimulus set. The task runs
 * with MuriTutorialTros given no tutorial keys.
 */
using Algorithm.VariableSelector;
using RALNOFEN.Audio;
using RALNOFEN.Utility;
using CoreSequence;
using CoreSequence.Output;
using CoreTP;
using EFMat;
using EFMatHub;
using NewMuri;
using JALVOTIA.Core;
using NewMuriHub;
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadNewAssesmentTaskBuilder : MNReadNewBaseTaskBuilder
    {

        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();

            _taskConfig.dataSource = _dataSource;
            // Must follow the data source assignment, since UseDataset reads the value just
            // stored.
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            _taskConfig.stimulusSet = _taskConfig.stimulusSet;

            builder.SetTaskConfig(_taskConfig);
            // ItemConfiguratorWithKey ignores its key in the base builder, so the empty string has
            // no effect there.
            builder.SetItemConfigurator(ItemConfiguratorWithKey(""));
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));

            return builder;
        }

        protected override MNReadDataset UseDataset(MNReadDataSource dataSource)
        {
            return dataSource.DatasetWithKey("assessment");
        }

        protected override ICoreTaskTros UseCoreTaskTros()
        {
            return new MuriTutorialTros();
        }

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            var config = new MuriTutorialsTrosConfig();
            config.tutorialKeys = new string[0];
            return config;
        }
    }
}
