/*
 * Builds the practice phase by reusing the assessment wiring. Through the UseDataset override,
 * that wiring loads the "practice" dataset. It then swaps in a practice task and the "practice"
 * tutorial, adds a simple-sequence algorithm config and a default task view config.
 */
using System;
using UnityEngine;
using CoreTP;
using TaskPattern;
using JALVOTIA.Core;
using JALVOTIA;

namespace NewLanneVo
{
    public class LanneVoPracticeTaskBuilder : LanneVoAssessmentTaskBuilder
    {
        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();
            // Valid only after base.BaseBuilder has stored the dataset. For example, a practice
            // dataset of 6 trials gives a sequence length of 6.
            Int32 sequenceLength = _taskConfig.dataset.Trials.Count;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(sequenceLength));
            builder.SetTaskViewConfig(UseTaskViewConfig());
            return builder;
        }

        protected override GeneralTask UseTask()
        {
            return new LanneVoPracticeTask();
        }

        protected override LanneVoDataset UseDataset(LanneVoDataSource dataSource)
        {
            return dataSource.DatasetWithKey("practice");
        }

        protected override ICoreTaskTros UseCoreTaskTros()
        {
            return new MuriTutorialTros();
        }

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            MuriTutorialsTrosConfig config = new MuriTutorialsTrosConfig();
            config.tutorialKeys = new string[1] { "practice" };
            return config;
        }
    }
}
