/*
 * Defines two BUC stage types. The plain one chooses between an adaptive scan and a simple
 * staircase algorithm, reports TaskType.BUCTask, shows StageLabel as its name and registers the
 * BUC and AudioAssessment modules. The gamified one inherits all of that, adds a gamification
 * property group, reports TaskType.GamifiedBUCTask and asks for VSync. Task type and algorithm are
 * reached only through the explicit interface implementations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Downloadable;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli.BUCWords
{

    [PropertyChoiceTitle("BUC Gamified Task", "BUCGamifiedTask")]
    [PropertyChoiceInfo("BUC Gamified Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "BUC Gamified Task")]
    public class BUCTaskGamifiedStageInfo : BUCTaskStageInfo,  IGamifiedTaskStageInfo, ITaskConfiguration, IPropertyGroup
    {
        [PropertyGroupTitle("Gamification", "Gamification")]
        [AppendSelection(typeof(VoiceRunnerGamifiedPropertyGroup))]
        public IGamifiedPropertyGroup GamifiedProperties { get; set; }

        /// <summary>
        /// Because the gamified class lists ITaskConfiguration again, this explicit implementation
        /// replaces the base one for gamified instances, even when they are held as
        /// BUCTaskStageInfo.
        /// </summary>
        TaskType ITaskConfiguration.GetTaskType()
        {
            return TaskType.GamifiedBUCTask;
        }

        public override bool IsVSyncRequired()
            => true;
    }

    [PropertyChoiceTitle("BUC")]
    [StringFieldDisplay("StageLabel", "Stage Label", "BUC Task")]
    public class BUCTaskStageInfo
        : VoiceTaskStageInfo, ITaskConfiguration, IPropertyGroup, ISentenceTaskParameters
    {
        #region Params Section
        [AppendSelection(typeof(TaskPattern.Algorithm.AdaptiveScan.AdaptiveScanAlgorithmGtp),
            typeof(TaskPattern.Algorithm.SimpleStaircase.SimpleStaircaseAlgorithmGtp)
            )]
        public RALNOFEN.Parameters.Algorithms.IBinaryOutcomeAlgorithm Algorithm { get; set; }
        #endregion

        #region Overrides
        TaskType ITaskConfiguration.GetTaskType()
        {
            return TaskType.BUCTask;
        }

        /// <summary>
        /// Both interfaces hand out the same Algorithm object, which is null if it was never set.
        /// </summary>
        RALNOFEN.Parameters.Algorithms.IBinaryOutcomeAlgorithm ISentenceTaskParameters.GetAlgorithm() { return Algorithm; }

        RALNOFEN.Parameters.Algorithms.IAlgorithm ITaskConfiguration.GetAlgorithm() { return Algorithm; }



        public override string DisplayStageTypeText
        {
            get
            {
                return "BUC Task";
            }
        }

        public override string DisplayText
        {
            get
            {
                return StageLabel;
            }
        }

        public override string DisplayName
        {
            get
            {
                return StageLabel;
            }
        }

        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            
        }

        /// <summary>
        /// Adds to the caller's collection without clearing it, so whatever the collection already
        /// held stays.
        /// </summary>
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.BUC);
            moduleTypes.Add(ModuleType.AudioAssessment);
        }
        #endregion

        #region Not Implemented

        double ISentenceTaskParameters.FeedbackDuration { get => throw new NotImplementedException(); }

        bool ISentenceTaskParameters.MaskSentences { get => throw new NotImplementedException(); }
        #endregion
    }


}
