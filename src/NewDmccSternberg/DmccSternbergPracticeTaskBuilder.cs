/*
 * Reuses the assessment setup with the "practice" dataset and tutorial key and swaps in the
 * practice task. It bounds the run by the dataset's trial count.
 */
using CoreTP;
using JALVOTIA;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace NewDmccSternberg
{
    public class DmccSternbergPracticeTaskBuilder : DmccSternbergAssessmentTaskBuilder
    {
        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();

            // The dataset is already on the config because base.BaseBuilder ran UseDataset. For
            // example, a dataset with 10 trials passes 10 to UseSimpleSequenceAlgorithmConfig.
            int trialCount = _taskConfig.dataset.Trials.Count;

            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(trialCount));
            // Uses the default view config, which leaves includeProgess false.
            builder.SetTaskViewConfig(UseTaskViewConfig());

            return builder;
        }

        protected override GeneralTask UseTask()
        {
            return new DmccSternbergPracticeTask();
        }

        protected override DmccSternbergDataset UseDataset(DmccSternbergDataSource dataSource)
        {
            return dataSource.DatasetWithKey("practice");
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
                tutorialKeys = new string[] { "practice" }
            };

            return config;
        }

        #endregion
    }
}
