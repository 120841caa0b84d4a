/*
 * Writes a per-trial log for the GoNoGo task. The log opens lazily with a Start event on the first
 * result or abort. Each result adds one entry with the trial number, the current dataset item and
 * response details for whichever collectible and navigation responses were evaluated. Aborts add
 * their own entries, and EndTrialLogger closes the log with an End event. Trial content comes from
 * the public item configurator, so that field must be set and still point at the logged trial when
 * AddResults runs.
 */
using RALNOFEN.Scripting;
using GoNoGo;
using LightJson;
using Stimuli;
using System;
using System.Linq;
using TaskPattern;
using RALNOFEN.Utility;

namespace GoNoGo
{
    public class GoNoGoTaskTrialLogger : GeneralTaskTrialLogger
    {
        /// <summary>
        /// Null until the first AddResults or AddAbortRequest; both open the log before writing.
        /// </summary>
        protected GeneralPartLog trialLog;

        protected GoNoGoTaskStageInfo stageInfo;

        protected GlobalRuntimeContext scriptContext;

        /// <summary>
        /// Must be assigned before any result with a collectible or navigation response is logged,
        /// because its CurrentTrial supplies the logged stimulus data.
        /// </summary>
        public GoNoGoTaskItemConfigurator ItemConfigurator;



        public GoNoGoTaskTrialLogger(GoNoGoTaskStageInfo stageInfo, AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext)
        {
            this.stageInfo = stageInfo;
            this.scriptContext = scriptContext;
        }

        private void BeginTrialLogger()
        {
            // The log is created with the serialized stage info and script parameters, so every
            // entry that follows shares that context.
            trialLog = LogManager.CreateGeneralLog("GoNoGoTrial", stageInfo.Serialize(), scriptContext.Serialize(), null);
            trialLog.LogJsonObject(new JsonObject
            {
                { "Event", "Start" },
                { "Time", Epoch.Time },
            });
        }

        /// <summary>
        /// Logs the recorded task item result of a trial.
        /// </summary>
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var typedResult = (GoNoGoTaskTrialResult)taskTrialResult;

            if (trialLog == null)
            {
                BeginTrialLogger();
            }

            JsonObject jsonObject = new JsonObject
            {
                { "Trial", (double) typedResult.TrialNumber },
            };

            if(typedResult.EvaluatorOutput.HasCollectibleResponse)
            {
                // The GoNoGo theme dataset does not allow multiple items per trial. This logger log matches that expectation.
                jsonObject.Add("CollectibleTrial", ItemConfigurator.CurrentTrial.ToJson(serializeShared: false));
                jsonObject.Add("CollectibleResponse", GetCollectibleResponseLogEntry(typedResult));
            }

            if(typedResult.EvaluatorOutput.HasNavResponse)
            {
                // The response's Index picks which shared nav stimulus was answered, so it must be
                // a valid index into SharedNavStimuli.
                var navStim = ItemConfigurator.CurrentTrial.SharedNavStimuli[typedResult.navResponse.Index];

                jsonObject.Add("NavTrial", navStim.ToJson());
                jsonObject.Add("NavResponse", GetNavResponseLogEntry(typedResult));
            }

            jsonObject.Add("Time", Epoch.Time);

            trialLog.LogJsonObject(jsonObject);
        }

        private JsonObject GetCollectibleResponseLogEntry(GoNoGoTaskTrialResult result)
        {
            if (!result.EvaluatorOutput.HasCollectibleResponse)
            {
                return null;
            }

            // A negative response time marks a missing response, and both the response time and
            // the reaction time are then logged as -1 instead of being derived. Example: appear
            // 1000.0 and response 1000.45 give a reaction time of 0.45 in Epoch.Time units.
            var eventDoesTimeOut = result.collectibleResponse.ResponseTimeEpoch < 0d;
            return new JsonObject
            {
                {"TimedOut", eventDoesTimeOut},
                {"AppearTimeEpoch", result.collectibleResponse.AppearTimeEpoch},
                {"ResponseTimeEpoch", eventDoesTimeOut ? -1d : result.collectibleResponse.ResponseTimeEpoch},
                {"ReactionTimeMS", eventDoesTimeOut ? -1d : (result.collectibleResponse.ResponseTimeEpoch - result.collectibleResponse.AppearTimeEpoch)},
                {"IsCorrect", result.EvaluatorOutput.CollectibleCorrect}
            };
        }

        private JsonObject GetNavResponseLogEntry(GoNoGoTaskTrialResult result)
        {
            if (!result.EvaluatorOutput.HasNavResponse)
            {
                return null;
            }

            var navResponse = result.navResponse;
            var eventDoesTimeOut = result.navResponse.ResponseTimeEpoch < 0d;
            // The same timeout rule as the collectible entry applies; Directions are logged by
            // their enum names.
            return new JsonObject
            {
                { "Index", navResponse.Index },
                { "TimedOut", eventDoesTimeOut },
                { "Directions", new JsonArray(navResponse.Directions.Select(x => new JsonValue(x.ToString()))) },
                { "AppearTimeEpoch", result.navResponse.AppearTimeEpoch },
                { "ResponseTimeEpoch", eventDoesTimeOut ? -1d : result.navResponse.ResponseTimeEpoch },
                { "ReactionTimeMS", eventDoesTimeOut ? -1d : (result.navResponse.ResponseTimeEpoch - result.navResponse.AppearTimeEpoch) },
                { "IsCorrect", result.EvaluatorOutput.NavCorrect }
            };
        }

        /// <summary>
        /// Write log entry to reflect of fail out trigger.
        /// </summary>
        public override void AddAbortRequest(AbortRequest request)
        {
            // An abort can arrive before any result, so the log may be opened here.
            if (trialLog == null)
            {
                BeginTrialLogger();
            }

            trialLog.LogJsonObject(new JsonObject
            {
                { "Event", "Abort"},
                { "Type", request.requestType.ToString()},
                { "Reason", request.reason},
                { "Time", Epoch.Time }
            });
        }

        public void EndTrialLogger()
        {
            // Expects the log to be open already: calling this before any result or abort finds
            // trialLog null.
            trialLog.LogJsonObject(new JsonObject
            {
                { "Event", "End" },
                { "Time", Epoch.Time },
            });
        }
    }
}
