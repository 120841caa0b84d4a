/*
 * Converts a trials JSON object into dataset items. The named timing and position configs are read
 * first into two lookup tables, and the sequence parsing resolves its ids against them, so both
 * tables must be filled before any trial is read. For each trial it gathers the difficulty,
 * presentation types, id and sequence, then expands the response types into response-data objects.
 * A trial is kept only if it passes the stimulus check; a rejected trial is logged and skipped
 * without stopping the rest of the list.
 */
using UnityEngine;
using System.Collections.Generic;
using LightJson;
using System.Linq;
using SimpleStimulusResponse.Task.DataSource.ResponseData;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using SimpleStimulusResponse.Task.Timing;
using RALNOFEN.Extensions;

namespace SimpleStimulusResponse.Task.DataSource.JsonInterpretation {
    public class SimpleStimulusResponseTrialJsonInterpreter : ISimpleStimulusResponseJsonInterpreter {
        /// <summary>
        /// Rebuilt at the start of every InterpretJson call, so ids from an earlier trials object
        /// never leak into a later one.
        /// </summary>
        private Dictionary<string, SimpleStimulusResponseTrialItemTimingConfig> timingIdToConfig;
        private Dictionary<string, SimpleStimulusResponseTrialItemPositionConfig> positionIdToConfig;

        /**
         * Returns a List<SimpleStimulusResponseTaskDatasetItem> containing all the trials found in
         * the object trialsJson. Expects trialsJson to be in the following format:
         * 
         * {
         *      "timing-config": { "someId": { "delay": 0.0, "duration": -1.0 } },  //(Optional)
         *      "position-config": { "someId": { "x": 0, "y": 0 } },               //(Optional)
         *      trials: [
         *          {
         *              "difficulty": 1,    //(Optional) - values below 1 are set to 1
         *              "presentation": { //Required
         *                  "type": ["word"]  //(Optional) - can also be "audio" and "image"
         *                  "id": "2"         //(Required if showing an image or word) - ID represents the key of the image or word in the respective dictionaries
         *                  "sequence" [      //(Not Required)
         *                      {"type": ["image"], "id": "2" },  // Displays the first image in the datasource's image dictionary with "2" as the key
         *                      {"type": ["word"], "id": "2", "timing-id": "someId", "position-id": "someId" },
         *                  ]
         *              },
         *              "response": {
         *                  "type": "keyboard_input" //Required - "keyboard_input", "multiple_choice" or "microphone_recording", or an array of these
         *                  "keyChoices": [         //Used if type is "keyboard_input"
         *                      { "key": "T", "id": "word1", "correct": true }
         *                  ],
         *                  "choices": [            //Used if type is "multiple_choice"
         *                      {
         *                          "id": "word1"   //Required - Identifier of the response
         *                          "imageId": ""   //Optional
         *                          "correct": true //Required - Determines if this response is correct
         *                      },
         *                      {
         *                          "id": "word2"   //Required - Identifier of the response
         *                          "correct": false//Required - Determines if this response is correct
         *                      }
         *                  ],
         *                  "microphone_button_label": "Done" //Optional for "microphone_recording"
         *              }
         *          }
         *      ]
         * }
         */
        public List<SimpleStimulusResponseTaskDatasetItem> InterpretJson(JsonObject trialsJson) {
            // Both tables are reset before the config sections are read, so GetTimingConfig and
            // GetPositionConfig only see ids from this object.
            timingIdToConfig = new Dictionary<string, SimpleStimulusResponseTrialItemTimingConfig>();
            positionIdToConfig = new Dictionary<string, SimpleStimulusResponseTrialItemPositionConfig>();
            List<SimpleStimulusResponseTaskDatasetItem> interpretedTrials = new List<SimpleStimulusResponseTaskDatasetItem>();

            // Configs
            JsonObject timingConfig = (JsonObject) trialsJson.Get("timing-config", JsonValue.Null);
            // Compared with JsonValue.Null so that an absent timing-config section just leaves the
            // table empty.
            if (timingConfig != JsonValue.Null){
                foreach(KeyValuePair<string, JsonValue> ele in timingConfig){
                    var jsonValue = ele.Value;
                    var jsonAsJson = jsonValue.AsJsonObject;
                    // Delay falls back to 0.0 and Duration to -1.0 when the entry omits them.
                    var config = new SimpleStimulusResponseTrialItemTimingConfig{
                        Delay = (double) jsonAsJson.Get("delay", 0.0),
                        Duration = (double) jsonAsJson.Get("duration", -1.0)
                    };
                    timingIdToConfig.Add(ele.Key, config);
                }
            }
            JsonObject positionConfig = (JsonObject) trialsJson.Get("position-config", JsonValue.Null);
            if (positionConfig != JsonValue.Null) {
                foreach(KeyValuePair<string, JsonValue> ele in positionConfig){
                    var jsonValue = ele.Value;
                    var jsonAsJson = jsonValue.AsJsonObject;
                    var config = new SimpleStimulusResponseTrialItemPositionConfig{
                        Position = new Vector2((int) jsonAsJson.Get("x", 0), (int) jsonAsJson.Get("y", 0))
                    };
                    positionIdToConfig.Add(ele.Key, config);
                }
            }

            // Trial
            JsonArray trials = (JsonArray)trialsJson["trials"];
            // The trials array is required. Each index is used only in the difficulty error
            // message, so a log entry can be traced back to its trial.
            for (int i = 0; i < trials.Count; i++) {
                var jsonValue = trials[i];
                JsonObject trialObject = jsonValue.AsJsonObject;

                JsonObject presentationJson = (JsonObject) trialObject["presentation"];
                JsonObject response = (JsonObject) trialObject["response"];
                // Stays 1 unless the trial gives a difficulty. The dataset later groups trials by
                // difficulty - 1, so a trial with difficulty 0 is logged, stored as 1, and lands
                // in the first bucket.
                int difficulty = 1;

                JsonArray presentationTypeArr = (JsonArray) presentationJson["type"];
                

                JsonArray sequenceArr = null;


                if(trialObject.ContainsKey("presentation")) {
                    presentationJson = (JsonObject) trialObject["presentation"];
                }

                if(trialObject.ContainsKey("difficulty")) {
                    difficulty = trialObject["difficulty"].AsInteger;
                    if(difficulty < 1) {
                        Debug.LogError("Difficulty value for trial " + i + " is less than 1 (" + difficulty + "), setting to 1.");
                        difficulty = 1;
                    }
                }

                if(presentationJson.ContainsKey("type")) {
                    presentationTypeArr = (JsonArray) presentationJson["type"];
                }

                // sequenceArr stays null unless the key exists. HasStim relies on that null to
                // tell whether a sequence was given at all.
                if(presentationJson.ContainsKey("sequence")) {
                    sequenceArr = (JsonArray) presentationJson["sequence"];
                }

                // Get JSON data
                List<string> presentationtypes = JsonArrayToStringList(presentationTypeArr);
                string presentationID = (string) presentationJson.Get("id", "");            
                List<SequenceItem> sequenceItems = GetSequenceItemsSafe(sequenceArr);
                // A present but empty sequence array gives isSequenced false, yet it still counts
                // as a stimulus in HasStim because the array is not null.
                bool isSequenced = sequenceItems.Count > 0;

                // Get array of response types
                List<string> responseTypes = response.TryGetArray("type") != null ? JsonArrayToStringList(response.TryGetArray("type")) : null;
                if(responseTypes == null) {
                    responseTypes = new List<string>();
                    responseTypes.Add((string) response.Get("type", ""));
                }
                
                // Response data is built before the stimulus check, so a bad response type is
                // logged even for a trial that is later rejected.
                List<ISimpleStimulusResponseResponseData> responseData = HandleResponseTypes(response, responseTypes);


                // Ensure data is acceptable before creating the trial
                if(!HasStim(presentationtypes, presentationID, sequenceArr) || presentationID == null || responseTypes == null) {
                    Debug.LogError("Unable to create trial from json object as 1 or more of required datasetitem info is missing.");
                }
                else {
                    interpretedTrials.Add(new SimpleStimulusResponseTaskDatasetItem() {
                        presentationTypes = presentationtypes,
                        presentationID = presentationID,
                        responseData = responseData,
                        difficulty = difficulty,
                        sequenceItems = sequenceItems,
                        isSequenced = isSequenced
                    });           
                }
            }
            return interpretedTrials;
        }

        
        /// <summary>
        /// Follows the order of responseTypes. A type listed twice adds its data twice. An unknown
        /// or empty type, including the "" fallback, is logged and adds nothing.
        /// </summary>
        private List<ISimpleStimulusResponseResponseData> HandleResponseTypes(JsonObject response, List<string> responseTypes) {
            List<ISimpleStimulusResponseResponseData> dataList = new List<ISimpleStimulusResponseResponseData>();
            foreach(string respType in responseTypes) {
                switch(respType) {
                    case "multiple_choice":
                        // Multiple-choice and keyboard types can each add several entries, while
                        // microphone recording always adds exactly one.
                        dataList.AddRange(GetMultipleChoiceData(response));
                        break;
                    case "keyboard_input":
                        dataList.AddRange(GetKeyboardData(response));
                        break;
                    case "microphone_recording":
                        dataList.Add(GetMicrophoneRecordingData(response));
                        break;
                    default:
                        Debug.LogError("Unrecognized response type in trials json: " + respType);
                        break;
                }
            }
            return dataList;
        }
        
        /// <summary>
        /// Maps both a null array and an empty array to null, not to an empty list. Each element is
        /// cast to a string.
        /// </summary>
        private List<string> JsonArrayToStringList(JsonArray array) {
            // Null or nothing in the array correlates to a null list
            if (array == null || array.Count == 0) { return null; }

            // Copy the elements over to the new list
            List<string> copy = new List<string>();
            if (array != null) {
                for (int i = 0; i < array.Count; i++) {
                    string ele = (string)array[i];
                    copy.Add(ele);
                }
            }
            return copy;
        }

        /// <summary>
        /// Never returns null: a missing sequence gives an empty list. Each item needs an id and a
        /// type array.
        /// </summary>
        private List<SequenceItem> GetSequenceItemsSafe(JsonArray sequenceItemArray) {
            List<SequenceItem> sequenceItemConfigs = new List<SequenceItem>();
            if(sequenceItemArray != null){
                foreach(JsonValue seqItem in sequenceItemArray){
                    JsonObject objItemObject = (JsonObject)seqItem;
                    SequenceItem itemConfig;
                    itemConfig = new SequenceItem();
                    itemConfig.presentationID = (string)objItemObject["id"];
                    
                    // Unlike the trial-level types, an empty array here gives an empty list and
                    // not null.
                    JsonArray typeLst = (JsonArray) objItemObject["type"];
                    List<string> typeStrList = new List<string>();
                    for(int i = 0; i < typeLst.Count; i++){
                        string curType = (string) typeLst[i];
                        typeStrList.Add(curType);
                    }
                    itemConfig.presentationTypes = typeStrList;
                    
                    string timingID = (string)objItemObject.Get("timing-id", "");
                    // An item without timing-id gets a null timing config, the same result as an
                    // unknown id, except that no error is logged.
                    itemConfig.timingConfig = GetTimingConfig(timingID);

                    string positionID = (string)objItemObject.Get("position-id", "");
                    // An item without position-id gets a new zero position, while an unknown id
                    // gives null.
                    itemConfig.positionConfig = GetPositionConfig(positionID);
                    sequenceItemConfigs.Add(itemConfig);
                }
            }
            return sequenceItemConfigs;
        }

        /// <summary>
        /// Returns the shared table entry itself, so items that name the same timing id hold the
        /// same config object.
        /// </summary>
        private SimpleStimulusResponseTrialItemTimingConfig GetTimingConfig(string id){
            if(id == "") {
                return null;
            }
            else if(timingIdToConfig.ContainsKey(id)){
                return timingIdToConfig[id];
            }
            else{
                Debug.LogError("Unrecognized timing id for presentation object.");
                return null;
            }
        }

        /// <summary>
        /// Unlike GetTimingConfig, an empty id yields a fresh zero-position config rather than
        /// null. Only an unrecognised id gives null, and it is logged as an error.
        /// </summary>
        private SimpleStimulusResponseTrialItemPositionConfig GetPositionConfig(string id) {
            if(id == "") {
                return new SimpleStimulusResponseTrialItemPositionConfig {
                    Position = Vector2.zero
                };
            }
            else if(positionIdToConfig.ContainsKey(id)){
                return positionIdToConfig[id];
            }
            else{
                Debug.LogError("Unrecognized position id for presentation object.");
                return null;
            }
        }

        
        /// <summary>
        /// A missing keyChoices array gives an empty list. Each choice falls back to an empty key,
        /// an empty id and correct false.
        /// </summary>
        private List<ISimpleStimulusResponseResponseData> GetKeyboardData(JsonObject response) {
            JsonArray keyChoices = response.TryGetArray("keyChoices");
            List<ISimpleStimulusResponseResponseData> data = new List<ISimpleStimulusResponseResponseData>();
            if (keyChoices != null) {
                for (int i = 0; i < keyChoices.Count; i ++) {
                    JsonObject keyData = keyChoices[i].AsJsonObject;
                    string key = (string)keyData.Get("key", "");
                    string id = (string)keyData.Get("id", "");
                    bool correct = (bool)keyData.Get("correct", false);
                    data.Add(new SimpleStimulusResponseKeyboardResponseData(id, correct, key));
                }
            }
            return data;
        }
        
        /// <summary>
        /// A missing choices array gives an empty list. imageId falls back to the empty string, and
        /// a choice without correct counts as incorrect.
        /// </summary>
        private List<ISimpleStimulusResponseResponseData> GetMultipleChoiceData(JsonObject response) {
            JsonArray choicesArr = response.TryGetArray("choices");
            List<ISimpleStimulusResponseResponseData> data = new List<ISimpleStimulusResponseResponseData>();
            if (choicesArr != null) {
                for (int i = 0; i < choicesArr.Count; i ++) {
                    JsonObject choice = choicesArr[i].AsJsonObject;
                    string id = (string)choice.Get("id", "");
                    string imageId = (string) choice.Get("imageId", "");
                    bool correct = (bool)choice.Get("correct", false);
                    data.Add(new SimpleStimulusResponseButtonResponseData(id, imageId, correct));
                }
            }
            return data;
        }

        /// <summary>
        /// The label is replaced only when a non-empty microphone_button_label is given; otherwise
        /// the object's own default label is kept.
        /// </summary>
        private ISimpleStimulusResponseResponseData GetMicrophoneRecordingData(JsonObject response) {
            ISimpleStimulusResponseResponseData data = new SimpleStimulusResponseMicrophoneResponseData();
            if((string) response.Get("microphone_button_label", "") != "") {
                ((SimpleStimulusResponseMicrophoneResponseData) data).DoneRecordingLabel = (string) response.Get("microphone_button_label", "");
            }
            return data;
        }

        /// <summary>
        /// Accepts a trial if it has both presentation types and an id, or any sequence array at
        /// all. Example: "type": [] with no sequence gives null types and a null sequence, so the
        /// trial is rejected.
        /// </summary>
        private bool HasStim(List<string> presentationTypes, string presentationID, JsonArray sequence) {
            if(presentationTypes != null && presentationID != null) {
                return true;
            }
            else if (sequence != null) {
                return true;
            }
            return false;
        }
    }
}
