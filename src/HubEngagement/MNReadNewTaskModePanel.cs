/*
 * Hub-side mode panel for the reading task: it creates the MNRead controller and builds the task
 * config that controller runs with. CreateTaskConfig loads the stimulus sentences from the stage's
 * data file and copies the tutorial, assessment and timeout settings from the stage info.
 * CreateHubManagedTaskConfig passes only the logging meta. Both copy whatever _loggingMeta holds
 * when they run, which SetLoggingMeta fills from the serialized stage info and script context.
 */
using RALNOFEN.Scripting;
using RALNOFEN.Utility;
using NewMuri;
using JALVOTIA.Core;
using NewMuriHub;
using Stimuli;
using UnityEngine;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Finders;
using CoreTP;
using RALNOFEN.Audio;
using System.IO;
using MNRead;

namespace HubEngagement
{
    public class MNReadNewTaskModePanel : MuriTaskModePanel
    {
        protected override ICoreTaskController CreateController()
        {
            return new MNReadNewTaskController();
        }
        
        /// <summary>
        /// Null when the stage info is not an MNReadTaskStageInfo, in which case CreateTaskConfig
        /// fails on its first access.
        /// </summary>
        protected MNReadTaskStageInfo StageInfo
        {
            get { return baseStageInfo as MNReadTaskStageInfo; }
        }

        protected override ICoreTaskConfig CreateTaskConfig()
        {
            var mnreadStimulusSet = ScriptableObject.CreateInstance<MNReadStimulusSet>();
            // ParseSet returns the set that is kept, so its result replaces the instance created
            // above; File.ReadAllText throws if the path does not exist.
            mnreadStimulusSet = mnreadStimulusSet.ParseSet(File.ReadAllText(StageInfo.TaskData.FilePath));
            mnreadStimulusSet.key = "default";

            // Both the response and trial timeouts take the stage's ResponseTimeoutTime, and the
            // trial sequence controller reads the trial one as seconds.
            return new MNReadNewTaskConfig()
            {
                stimulusSet = mnreadStimulusSet,
                LoggingMeta = _loggingMeta,
                enableTutorial = StageInfo.EnableTutorial,
                enableAssessment = StageInfo.EnableAssessment,
                TimingConfig = new MNReadNewTimingConfig()
                {
                    responseTimeoutTime = (float)StageInfo.ResponseTimeoutTime,
                    trialTimeoutTime = (float)StageInfo.ResponseTimeoutTime
                }
            };
        }

        protected override ICoreTaskConfig CreateHubManagedTaskConfig()
        {
            var batteryStageInfo = baseStageInfo;
            
            return new MNReadNewTaskConfig()
            {
                LoggingMeta = _loggingMeta
            };
        }

        protected override void SetLoggingMeta(GeneralBatteryStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            _loggingMeta = new PartLoggingMeta()
            {
                serializedBatteryStageInfo = baseStageInfo.Serialize(),
                serializedScriptingContext = scriptContext.Serialize()
            };
        }

        /// <summary>
        /// Quits straight through OnConfirmedQuit.
        /// </summary>
        public void TappedQuit()
        {
            OnConfirmedQuit();
        }
    }
}
