using RALNOFEN.IO;
using LightJson;
using LightJson.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RALNOFEN.Utility;

namespace GoNoGo
{
    /// <summary>
    /// This class represents an element of a trial dataset.
    /// </summary>
    public class GoNoGoNavTrialDataConfig
    {
        /// <summary>
        /// The direction configuration of all nav stimuli that can be shown at the same time for a given trial.
        /// The total amount of directions across nav stimuli needs to match the response views config.
        /// When serializing shared nav stimuli data, directions groups will be assigned based on the index of the directions in the config.
        /// Matching directions will be combined into a single shared nav stimulus.
        /// </summary>
        public List<GoNoGoDirection> Directions;



        /// <summary>
        /// Use the given JsonObject to make a new Nav Trial Data Config.
        /// </summary>
        /// <param name="jsonObject">The object containing the data for one entire GoNoGo trial dataset.</param>
        public static GoNoGoNavTrialDataConfig FromJson(JsonObject jsonObject)
        {
            // Builds a nav config from JSON. Keys are matched case-sensitively, unknown keys are
            // ignored, and Directions stays null when the key is absent or fails to parse.
            var trialDataset = new GoNoGoNavTrialDataConfig();
            foreach (var (jsonKey, jsonValue) in jsonObject)
            {
                var key = jsonKey;
                var value = jsonValue;
                try
                {
                    switch (key)
                    {
                        case "Directions":
                            // Enum.Parse is case-sensitive and throws on any unknown name, so one
                            // bad entry drops the whole list rather than just that entry.
                            trialDataset.Directions = value.AsJsonArray.Select(x => Enum.Parse<GoNoGoDirection>(x.AsString)).ToList();
                            break;
                    }
                }
                catch (Exception e)
                {
                    // A bad value is logged and skipped instead of rethrown, so loading continues
                    // and may return a partly filled object.
                    Debug.LogException(e);
                }
            }

            return trialDataset;
        }
    }

    /// <summary>
    /// This class represents an element of a trial dataset.
    /// It provides all timing data neccessary for sequencing a single instance of a GoNoGo trial.
    /// </summary>
    public class GoNoGoTrialTimingData
    {
        /// <summary>
        /// The total duration of the trial in seconds, including the visible and the response duration.
        /// </summary>
        public double TrialDuration;

        /// <summary>
        /// The amount of time relative to the start of the trial in seconds at which the stimulus appears.
        /// </summary>
        public double AppearTime;

        /// <summary>
        /// The amount of time in seconds for which the stimulus is visible, relative to the appear time.
        /// </summary>
        public double VisibleDuration;

        /// <summary>
        /// The amount of time in seconds during which the user is able to respond to the stimulus.
        /// </summary>
        public double ResponseDuration;



        /// <summary>
        /// Returns a new copy of this object.
        /// </summary>
        public GoNoGoTrialTimingData Clone()
        {
            // Every field is a double, so this field-by-field copy shares nothing with the
            // original.
            return new GoNoGoTrialTimingData
            {
                TrialDuration = TrialDuration,
                AppearTime = AppearTime,
                VisibleDuration = VisibleDuration,
                ResponseDuration = ResponseDuration,
            };
        }

        /// <summary>
        /// Use the given JsonObject to make a new GoNoGoTrialTimingData.
        /// </summary>
        /// <param name="jsonObject">The object containing the data for one entire GoNoGo trial dataset.</param>
        public static GoNoGoTrialTimingData FromJson(JsonObject jsonObject)
        {
            // Any timing key missing from the JSON leaves its field at 0.
            var trialDataset = new GoNoGoTrialTimingData();

            foreach (var (jsonKey, jsonValue) in jsonObject)
            {
                var key = jsonKey;
                var value = jsonValue;
                try
                {
                    // Keys are matched case-sensitively; unrecognised keys are ignored.
                    switch (key)
                    {
                        case "TrialDuration":
                            trialDataset.TrialDuration = value.AsNumber;
                            break;

                        case "AppearTime":
                            trialDataset.AppearTime = value.AsNumber;
                            break;

                        case "VisibleDuration":
                            trialDataset.VisibleDuration = value.AsNumber;
                            break;

                        case "ResponseDuration":
                            trialDataset.ResponseDuration = value.AsNumber;
                            break;
                    }
                }
                catch (Exception e)
                {
                    // A failing value is logged and the remaining keys still load, so one bad
                    // field does not discard the whole timing entry.
                    Debug.LogException(e);
                }
            }

            return trialDataset;
        }
    }
}
