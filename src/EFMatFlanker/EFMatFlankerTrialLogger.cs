/*
 * Writes a general log for flanker trials: one Start event, one Trial event for each result, and
 * one End event. The log is opened by BeginTrialLogger, or lazily by the first AddResults call.
 * SetItemConfig has to be called before trials are logged, because the trial number, problem type
 * and target direction are read from the item configurator rather than from the result.
 * EndTrialLogger writes into the log opened earlier, so the log must have been opened by then.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using LightJson;
using RALNOFEN.Utility;

namespace EFMatFlanker
{
    public class EFMatFlankerTrialLogger : EFMatTrialLogger
    {
        
        EFMatFlankerItemConfigurator itemConfigurator;
        
        GeneralPartLog TrialLog; 
        
        public override void BeginTrialLogger() 
        {
            string logName = "EFMatFlanker";
            
            // This opens the general log named EFMatFlanker, with the serialized stage info and
            // script context, and immediately records the Start event with the current epoch time.
            TrialLog = LogManager.CreateGeneralLog(logName, serializedStageInfo, serializedScriptContext, null, false);
            TrialLog.LogJsonObject(new JsonObject
                                   {
                                       ["Event"] = "Start",
                                       ["Time"] = RALNOFEN.Utility.Epoch.Time,
                                   });
        }
        
        
		public override void AddResults (ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {

            EFMatFlankerTaskTrialResult flankerResult = taskTrialResult as EFMatFlankerTaskTrialResult;
            // When includeFeedbackTimeInReactionTime is set, the current epoch time at logging
            // replaces the recorded response time, so the logged reaction time also covers the
            // time up to this call.
            double responseTime = includeFeedbackTimeInReactionTime ? RALNOFEN.Utility.Epoch.Time : flankerResult.responseTime;

            // This opens the log on demand if BeginTrialLogger has not run yet.
            if(TrialLog == null){
                BeginTrialLogger();
            }

            // ReactionTime is -1 for a trial that timed out and is otherwise response time minus
            // presentation time. For example, presentation 1000 and response 1450 give 450.
            TrialLog.LogJsonObject(new JsonObject
                                   {
                                       ["Event"] = "Trial",
                                       ["TrialNumber"] = (itemConfigurator.trialIndex),
                                           ["ProblemType"] = (itemConfigurator.Trial().trialType.ToString()),
                                           ["Target"] = (itemConfigurator.Trial().direction.ToString()),
                                           ["Response"] = (flankerResult.response.ToString()),
                                           ["IsCorrect"] = (flankerResult.isCorrect),
                                           ["IsSwitchTrial"] = (flankerResult.isSwitchTrial),
                                       ["PresentationTime"] = (flankerResult.presentationTime),
                                       ["ResponseTime"] = (responseTime),
                                       ["ReactionTime"] = (flankerResult.timedOut ? -1 : responseTime - flankerResult.presentationTime),
                                       ["IsNoResponse"] = (flankerResult.timedOut),
                                   });
        }
       
		public override void EndTrialLogger()
        { 
            // This writes into the log that BeginTrialLogger or AddResults opened earlier.
            TrialLog.LogJsonObject(new JsonObject
			{
				["Event"] = "End",
				["Time"] = RALNOFEN.Utility.Epoch.Time,
			});
        }
        
        public void SetItemConfig (EFMatFlankerItemConfigurator itemConfig){
            itemConfigurator = itemConfig;
        }
        
    }
}
