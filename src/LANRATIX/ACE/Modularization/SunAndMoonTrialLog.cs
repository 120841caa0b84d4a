/*
 * Logs Sun and Moon trials as single-column rows. The base Logger is set up from application,
 * player, study and settings values with a pipe delimiter. The column mapping puts everything
 * under one default trialData column, and each trial's JSON is turned into a string and pushed as
 * one line.
 */
using RALNOFEN.Data;
using RALNOFEN.IO.Logging;
using LightJson;
using LANRATIX.ACE;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Logger = RALNOFEN.IO.Logging.Logger;
using RALNOFEN.Users;
using Study;

namespace LANRATIX.ACE.Modularization
{
    public class SunAndMoonTrialLog : Logger
    {
        protected string taskName;
        /// <summary>
        /// A null taskName concatenates as empty, which gives "Trial".
        /// </summary>
        public override string Name { get { return taskName + "Trial"; } }

        public SunAndMoonTrialLog()
            : base(ApplicationData.Name, ApplicationData.Version, PlayerData.LoggingName, RALNOFENScience.Organization, RALNOFENScience.Study, SettingsMenu.BatteryNumber, new int[] { SettingsMenu.RunNumber }, RALNOFENScience.PushLogs, "|")
        {
        }

        protected override JsonObject ConstructColumnMapping()
        {
            var columnMapping = new JsonObject();
            columnMapping.Add("default", new JsonArray("trialData"));
            return columnMapping;
        }

        protected override JsonObject ConstructValueMapping()
        {
            var valueMapping = new JsonObject();

            return valueMapping;
        }

        public void LogSunAndMoonTrial(JsonObject trialData)
        {
            PushLine(Logger.JsonValueToString(trialData));
        }
    }
}
