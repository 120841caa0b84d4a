/*
 * Writes per-trial JSON events into a general part log: Start when the logger begins, one Trial
 * event for each result, and End when it ends. AddResults opens the log itself if BeginTrialLogger
 * has not run. EndTrialLogger needs the log to be open already, either through BeginTrialLogger or
 * an earlier AddResults.
 */
using RALNOFEN.Utility;
using EFMat;
using LightJson;
using NewMuriMulti;
using TaskPattern;
using UnityEngine;

namespace NewMuriMulti
{
    public class MuriMultiTrialLogger : EFMatTrialLogger
    {
        private GeneralPartLog TrialLog;
        private MuriMultiItemConfigurator itemConfigurator;
        private MuriMultiTaskConfig taskConfigurator;

        public override void BeginTrialLogger()
        {
            var partName = "NewMuriMulti";
            TrialLog = LogManager.CreateGeneralLog(
                partName,
                serializedStageInfo,
                serializedScriptContext);

            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "Start"},
                {"Time", Epoch.Time}
            });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // Opens the log lazily, so results logged before any explicit begin still follow a
            // Start event.
            if (TrialLog == null) BeginTrialLogger();
            var result = taskTrialResult as MuriMultiTaskTrialResult;
            var responseTime = result.responseTime;
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "Trial"},
                {"Response", result.firstResponse},
                {"ResponseStartTime", result.responseStartTime},
                {"ResponseTime", result.firstResponseTime},
                {"PresentationTime", result.presentCueTime},
                {"ReactionTime", result.firstResponse == -1 ? -1 : result.firstResponseTime - result.responseStartTime},
                {"IsCorrect", result.isCorrect},
                {"TimedOut", result.timedOut},
            });
        }
        

        public override void EndTrialLogger()
        {
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "End"},
                {"Time", Epoch.Time}
            });
        }

        /// <summary>
        /// Stores the item configurator and task config for this logger.
        /// </summary>
        public void SetItemAndTaskConfigurator(MuriMultiItemConfigurator itemConfig, MuriMultiTaskConfig taskConfig)
        {
            taskConfigurator = taskConfig;
            itemConfigurator = itemConfig;
        }
        
        /// <summary>
        /// Whole numbers print only the numerator, so "3" stays "3", while other values print as a
        /// fraction such as "3/4".
        /// </summary>
        private string CardString(bool isWholeNumber, string numerator, string denominator)
        {
            return isWholeNumber ? numerator : $"{numerator}/{denominator}";
        }
        
    }
}
