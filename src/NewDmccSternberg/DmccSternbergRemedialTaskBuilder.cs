/*
 * Inherits the practice setup, so the trial count comes from the "remedial" dataset this class
 * returns. It runs a DmccSternbergRemedialTask with the "remedial" tutorial key.
 */
using CoreTP;
using JALVOTIA;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace NewDmccSternberg
{
    public class DmccSternbergRemedialTaskBuilder: DmccSternbergPracticeTaskBuilder
    {
        protected override GeneralTask UseTask()
        {
            return new DmccSternbergRemedialTask();
        }

        /// <summary>
        /// Called from the assessment BaseBuilder; the practice BaseBuilder then counts this
        /// dataset's trials.
        /// </summary>
        protected override DmccSternbergDataset UseDataset(DmccSternbergDataSource dataSource)
        {
            return dataSource.DatasetWithKey("remedial");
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
                tutorialKeys = new string[] { "remedial" }
            };

            return config;
        }
        #endregion
    }
}
