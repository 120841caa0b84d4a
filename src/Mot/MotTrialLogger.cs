/*
 * Writes the trial log as JSON events. A Start event carries StartTime, each result adds a Trial
 * event and an End event carries the current epoch time. Each Trial event combines the result's
 * fields with the current stimulus settings. The log is created on the first result if
 * BeginTrialLogger was not called. SetItemConfig must run before results arrive, since every Trial
 * event reads the item configurator.
 */
using RALNOFEN.Data;
using RALNOFEN.Datastore;
using RALNOFEN.IO;
using RALNOFEN.MonoUtility;
using RALNOFEN.UI.Translation;
using RALNOFEN.Utility;
using LightJson;
using TaskPattern;

namespace Mot
{
    public class MotTrialLogger : GeneralTaskTrialLogger
    {
        /// <summary>
        /// Null until BeginTrialLogger runs, which AddResults and EndTrialLogger depend on.
        /// </summary>
        private GeneralPartLog TrialLog;
        public JsonObject serializedStageInfo;
        public string LogName => "Mot";
        
        private MotItemConfigurator itemConfigurator;
        
        /// <summary>
        /// 0 means no start time was set.
        /// </summary>
        private double _startTime = 0;

        public double StartTime
        {
            // An unset start time falls back to the current epoch time.
            get => _startTime != 0 ? _startTime : Epoch.Time;
            set => _startTime = value;
        }

        public void BeginTrialLogger()
        {
            // The log is named "Mot" and created with whatever stage info was assigned beforehand.
            TrialLog = LogManager.CreateGeneralLog(LogName,
                serializedStageInfo);

            JsonObject initialLog = new JsonObject();
            initialLog.Add("Event", "Start");
            initialLog.Add("Time", StartTime);
            TrialLog.LogJsonObject(initialLog);
        }
        
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // If we never logged the start event, do so now.
            if (TrialLog == null)
                BeginTrialLogger();
            
            // The result must be a MotTaskTrialResult, since its fields are read without a check.
            var timeoutTrialResult = taskTrialResult as MotTaskTrialResult;
            
            // ReactionTime is response minus presentation time; for example, 1500.4 − 1200.1 gives
            // 300.3. It is -1 for a timed-out trial.
            TrialLog.LogJsonObject(new JsonObject()
                {
                    {"Event", "Trial"},
                    {"TrialNumber",timeoutTrialResult.trialNum},
                    {"Selected", timeoutTrialResult.selectedInt},
                    {"PresentationTime", timeoutTrialResult.presentationTime},
                    {"ResponseTime", timeoutTrialResult.responseTime},
                    {"ReactionTime", timeoutTrialResult.timedOut ? -1 : timeoutTrialResult.responseTime - timeoutTrialResult.presentationTime},
                    {"ResponseKey", timeoutTrialResult.responseKey},
                    {"ResponseCorrect", timeoutTrialResult.isCorrect},
                    {"NDotsTotal", itemConfigurator.Stim.numberOfDots},
                    {"NTargetsToTrack", itemConfigurator.Stim.targets.Count},
                    {"GreyDot", itemConfigurator.Stim.isTarget ? "Target" : "Distractor"},
                    {"CueDuration", itemConfigurator.Stim.cueingTime},
                    {"TrackDuration", itemConfigurator.Stim.trackingTime},
                    {"TimedOut", timeoutTrialResult.timedOut}
                }
                );
        }

        /// <summary>
        /// Needs a log that was already created by BeginTrialLogger or by an earlier result.
        /// </summary>
        public void EndTrialLogger()
        {
            JsonObject initialLog = new JsonObject();
            initialLog.Add("Event", "End");
            initialLog.Add("Time", Epoch.Time);
            TrialLog.LogJsonObject(initialLog);
        }
        
        /// <summary>
        /// Every later Trial event reads stimulus settings from this configurator.
        /// </summary>
        public void SetItemConfig(MotItemConfigurator motItemConfigurator)
        {
            itemConfigurator = motItemConfigurator;
        }
    }
}
