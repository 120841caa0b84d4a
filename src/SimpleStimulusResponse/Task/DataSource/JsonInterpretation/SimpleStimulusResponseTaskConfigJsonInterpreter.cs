/*
 * Reads the top-level task configuration and exposes the results through read-only properties.
 * InterpretTaskConfig walks the header, practice, assessment, logging and feedback sections in a
 * fixed order. The header pass stores the version list in a shared field that the assessment pass
 * then iterates to build the version-to-data map. Logging sections are split into key arrays and
 * instruction lists. Feedback parsing is handed to a separate feedback interpreter.
 */
using LightJson;
using SimpleStimulusResponse.Task.Logging;
using SimpleStimulusResponse.Task.Logging.Instructions;
using System.Collections.Generic;
using RALNOFEN.Extensions;
using SimpleStimulusResponse.Task.Feedback.Config;
using UnityEngine;

namespace SimpleStimulusResponse.Task.DataSource.JsonInterpretation {
    public class SimpleStimulusResponseTaskConfigJsonInterpreter : ISimpleStimulusResponseJsonInterpreter, ISimpleStimulusResponseTaskConfigJsonInterpreterResult {
        public SimpleStimulusResponseTaskJsonHeaderInfo TaskJsonHeaderInfo {
            get;
            private set;
        }
        /// <summary>
        /// Starts empty and is filled only by IntrepretAssessment, keyed by the version names
        /// listed in the header.
        /// </summary>
        public Dictionary<string, JsonObject> VersionToData {
            get;
            private set;
        } = new Dictionary<string, JsonObject>();
        public SimpleStimulusResponseTaskLoggingConfig LoggingConfig {
            get;
            private set;
        }
        public SimpleStimulusResponseTaskFeedbackConfig PracticeFeedbackConfig {
            get;
            private set;
        }
        public SimpleStimulusResponseTaskFeedbackConfig AssessmentFeedbackConfig {
            get;
            private set;
        }
        public string PracticeFolderName {
            get;
            private set;
        }
        /// <summary>
        /// The header must be handled before the assessment, because IntrepretAssessment reads the
        /// availableVersions field that InterpretHeader assigns. Every other section is independent
        /// of the rest.
        /// </summary>
        public void InterpretTaskConfig(JsonObject taskConfig) {
            //Header
            JsonObject header = (JsonObject) taskConfig["header"];
            InterpretHeader(header);

            //Practice
            JsonObject practice = (JsonObject) taskConfig["practice"];
            InterpretPractice(practice);

            //Assessment
            JsonObject assessment = (JsonObject) taskConfig["assessment"];
            IntrepretAssessment(assessment);

            //Logging
            JsonObject logging = (JsonObject) taskConfig["logging"];
            InterpretLogging(logging);

            //Feedback
            JsonObject feedback = (JsonObject) taskConfig["feedback"];
            InterpretFeedback(feedback);
        }
        /// <summary>
        /// State shared between two passes: InterpretHeader replaces it with the header's versions
        /// array, and IntrepretAssessment iterates it.
        /// </summary>
        private JsonArray availableVersions = new JsonArray();
        /// <summary>
        /// The same versions array is both kept in the field and placed in the header info, so both
        /// refer to one array.
        /// </summary>
        private void InterpretHeader(JsonObject header) {
            // Get name of study
            string study = (string) header["study"];

            // Get available versions with their data
            availableVersions = (JsonArray) header["versions"];

            // Create task info
            TaskJsonHeaderInfo = new SimpleStimulusResponseTaskJsonHeaderInfo() {
                availableVersions = this.availableVersions,
                study = study
            };
        }
        private void InterpretPractice(JsonObject practice) {
            // When hasPractice is false, PracticeFolderName is never assigned and stays null. When
            // it is true, a name equal to the empty string passed to Get is logged as an error but
            // still stored.
            bool hasPractice = (bool) practice.Get("hasPractice", false);
            if(hasPractice) {
                PracticeFolderName = (string) practice.Get("folderName", "");
                if(PracticeFolderName == "")
                    Debug.LogError("Failed to retrieve practice folder name from task config json");
            }
        }
        /// <summary>
        /// Needs InterpretHeader to have run first, since only versions listed in the header are
        /// looked up in versionData.
        /// </summary>
        private void IntrepretAssessment(JsonObject assessment) {
            JsonObject versionData = (JsonObject) assessment["versionData"];

            // Each version value is cast to its name string. Dictionary.Add throws if the same
            // name appears twice, and a name with no versionData entry is stored with a null
            // object.
            foreach(var version in availableVersions) {
                string name = (string) version;
                VersionToData.Add(name, (JsonObject) versionData[name]);
            }
        }
        /// <summary>
        /// Requires the presets and resources objects. Any of the begin, trial and end sections may
        /// be missing, and GetLoggingInfo deals with that.
        /// </summary>
        private void InterpretLogging(JsonObject logging) {
            JsonObject loggingPresets = (JsonObject) logging["presets"];

            // Interpret the steps into JSON objects to store later
            JsonObject beginJson = (JsonObject) loggingPresets["begin"];
            JsonObject trialJson = (JsonObject) loggingPresets["trial"];
            JsonObject endJson = (JsonObject) loggingPresets["end"];

            // Interpret keys and instructions for each section
            GetLoggingInfo(beginJson, out JsonArray beginKeys, out List<ISimpleStimulusResponseInstruction> beginInstructions);
            // Each call fills its two out values independently, so a missing trial section leaves
            // begin and end unaffected.
            GetLoggingInfo(trialJson, out JsonArray trialKeys, out List<ISimpleStimulusResponseInstruction> trialInstructions);
            GetLoggingInfo(endJson, out JsonArray endKeys, out List<ISimpleStimulusResponseInstruction> endInstructions);

            // Interpret json for resources
            JsonObject resources = (JsonObject) logging["resources"];
            JsonArray resourceKeys = (JsonArray) resources["keys"];

            // Create logging info
            LoggingConfig = new SimpleStimulusResponseTaskLoggingConfig() {
                beginKeys = beginKeys,
                beginInstructions = beginInstructions,

                trialKeys = trialKeys,
                trialInstructions = trialInstructions,

                endKeys = endKeys,
                endInstructions = endInstructions,

                resourceKeys = resourceKeys
            };
        }
        /// <summary>
        /// Reads one logging section. The null-conditional indexer turns a missing section object
        /// into a JsonValue? with no value, so the section yields null keys and an empty
        /// instruction list and does not throw.
        /// </summary>
        private void GetLoggingInfo(JsonObject sectionInfo, out JsonArray sectionKeys, out List<ISimpleStimulusResponseInstruction> sectionInstructions) {
            JsonValue? keys = sectionInfo?["keys"];
            // A section that exists but has no keys entry also casts to null here.
            sectionKeys = keys.HasValue ? (JsonArray) keys.Value : null;
            SimpleStimulusResponseInstructionJsonInterpreter interpreter = new SimpleStimulusResponseInstructionJsonInterpreter();
            JsonValue? instructions = sectionInfo?["instructions"];
            JsonObject instructionsObject = instructions.HasValue ? (JsonObject) instructions.Value : null;
            // The instruction list is never null. Example: a section with keys but no instructions
            // object gives those keys and an empty list.
            sectionInstructions = instructionsObject != null ? interpreter.InterpretInstructions(instructionsObject) : new List<ISimpleStimulusResponseInstruction>();
        }
        /// <summary>
        /// A single feedback interpreter instance builds both the practice and the assessment
        /// configs, each from its own sub-object.
        /// </summary>
        private void InterpretFeedback(JsonObject feedback) {
            JsonObject practice = (JsonObject) feedback["practice"];
            JsonObject assessment = (JsonObject) feedback["assessment"];

            SimpleStimulusResponseFeedbackJsonInterpreter fedInterpreter = new SimpleStimulusResponseFeedbackJsonInterpreter();
            this.PracticeFeedbackConfig = fedInterpreter.InterpretJson(practice);
            this.AssessmentFeedbackConfig = fedInterpreter.InterpretJson(assessment);
        }
    }

    /// <summary>
    /// Carries the study name and the version list from the header. InterpretHeader never sets
    /// usingVersionName.
    /// </summary>
    public class SimpleStimulusResponseTaskJsonHeaderInfo {
        public string study;
        public JsonArray availableVersions;
        public string usingVersionName;
    }
}
