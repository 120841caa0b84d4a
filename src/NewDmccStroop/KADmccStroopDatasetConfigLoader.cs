using System.Collections.Generic;
using LightJson;
using NewMuri;
using JALVOTIA;
using UnityEngine;
using System;

namespace NewDmccStroop {
    /// <summary>
    /// Alternative loader. It puts stimuli in stimulusElements and flankers in Flankers, and
    /// resolves colour names to Color values while parsing.
    /// </summary>
    public class KADmccStroopDatasetConfigLoader : DatasetConfigLoader, IDmccStroopDatasetConfigLoader {
        public List<DmccStroopDatasetItem> Items { get; set; }
        private JsonObject _labelsJson;
        private Dictionary<string, ElementTiming> _timingDict;
        private Dictionary<string, KeyCode> _kbKeyDict;
        private Dictionary<string, ResponseKey> _responseKeyDict;
        
        /// <summary>
        /// A flat array carries no reference tables, so it takes the simple path.
        /// </summary>
        protected override void ParseArray(JsonArray json) {
            // Previous implementation.
            ParseSimpleTrials(json);
        }

        protected override void ParseJson(JsonObject json) {
            ParseComplexTrials(json);
        }

        /// <summary>
        /// Reference tables must be built before the trials, because ParseDisplayElement reads the
        /// labels, colours and timings.
        /// </summary>
        private void ParseComplexTrials(JsonObject json) {
            // Check if json is null
            if (json == null) return;

            
            // Create the referenced properties
            CreateReferencedProperties(json);

            // Parse each of the trials
            ParseTrials(json);
        }

        private void ParseTrials(JsonObject json) {
            JsonArray trials = json["trials"].AsJsonArray;
            // Items is replaced on each parse. Trials without a meta object add nothing.
            Items = new List<DmccStroopDatasetItem>();
            foreach (var trial in trials) {
                
                 // If the trial is part of a sequence (if it has a "meta" object) then ignore everything 
                 // that comes before it. This effectively skips the pseudo-trials that exist in scripts
                 // that were converted from My First Battery (MFB)
                if (trial["meta"].IsJsonObject) {   
                    ParseTrial((JsonObject)trial);
                } 
            }
        }

        /// <summary>
        /// Only condition, trial type and switch are read from meta. Responses starts empty here.
        /// </summary>
        private void ParseTrial(JsonObject json) {
            DmccStroopDatasetItem trial = new DmccStroopDatasetItem();

            // Parse meta parameters
            JsonValue meta = json["meta"];
            trial.condition = (string)meta["condition"];
            trial.trialType = (string)meta["trial-type"];
            trial.trialSwitch = (string)meta["trial-switch"];
            
            trial.Responses = new List<DmccStroopDataSetResponseItem>();
            IEnumerable<DisplayElement> stimuli = ParseStimuli(trial, json);

            trial.stimulusElements = new List<DisplayElement>(stimuli);
            Items.Add(trial);
        }


        /// <summary>
        /// A flanker element is not added to the stimulus list; it sets item.Flankers instead. If a
        /// trial has a second flanker element, it replaces the first.
        /// </summary>
        private List<DisplayElement> ParseStimuli(DmccStroopDatasetItem item, JsonObject json) {
            // Parse stimuli
            List<DisplayElement> stims = new List<DisplayElement>();
            JsonValue stimElements = json["stim"]["elements"];
            foreach (var element in stimElements.AsJsonArray) {
                JsonValue type = element["type"];
                // Check for flankers
                if (type.ToString().Contains("flanker")) {
                    item.Flankers = StimulusFlankers((JsonObject)element);
                    continue;
                }

                stims.Add(ParseDisplayElement((JsonObject)element));
            }

            return stims;
        }

        // Parse a Display Element from Json typically on the stim or response section of MF Battery as Script instructions
        private DisplayElement ParseDisplayElement(JsonObject json) {
            // The color and background names must both exist in Colors, or the lookup throws
            // KeyNotFoundException.
            DisplayElement element = new DisplayElement {
                Type = (string)json["type"],
                Label = (string)_labelsJson[(string)json["label"]],
                Timing = DisplayElementTiming(json),
                Color = Colors[(string)json["color"]],
                Background = Colors[(string)json["background"]],
            };
            return element;
        }

        // Parse timing from a DisplayElement Json
        private ElementTiming DisplayElementTiming(JsonObject json) {
            // A null opt-timing means the element has no timing. A name missing from _timingDict
            // throws KeyNotFoundException.
            if (json["opt-timing"].IsNull) {
                return null;
            }

            return _timingDict[(string)json["opt-timing"]];
        }

        // Parse the flankers from a JsonObject which makes a stimuli Json
        private StimulusFlankers StimulusFlankers(JsonObject json) {
            StimulusFlankers flankers = new StimulusFlankers {
                Before = Flankers(json["before"].AsJsonArray),
                After = Flankers(json["after"].AsJsonArray),
            };

            return flankers;
        }

        // Parse the flankers from a JsonArray which makes a Flankers section in a stimulus Json
        private List<DisplayElement> Flankers(JsonArray json) {
            List<DisplayElement> flankers = new List<DisplayElement>();
            foreach (var flanker in json) {
                flankers.Add(ParseDisplayElement(flanker.AsJsonObject));
            }

            return flankers;
        }

        private List<ResponseItem> ParseResponseElements(JsonObject json) {
            // Parse response elements
            JsonValue responseElements = json["response"]["elements"];
            List<ResponseItem> responses = new List<ResponseItem>();
            foreach (var element in responseElements.AsJsonArray) {
                responses.Add(ParseResponseItem((JsonObject)element));
            }

            return responses;
        }

        // Parse a Response Item from a Json object, typically from the response elements section in MF Battery as Script
        private ResponseItem ParseResponseItem(JsonObject json) {
            ResponseItem element = new ResponseItem {
                Value = (string)json["value"],
                State = (string)json["state"],
                responseKey = ParseResponseKey(json),
                Element = ParseDisplayElement((JsonObject)json["element"])
            };

            return element;
        }
        
        // Parse the response key from JsonObject set in the response section of MF Battery as Script
        private ResponseKey ParseResponseKey(JsonObject json) {
            // A null opt-kb-key gives no key. A name that is missing or had an empty value throws
            // KeyNotFoundException.
            if (json["opt-kb-key"].IsNull) {
                return null;
            }
            return _responseKeyDict[(string)json["opt-kb-key"]];
        }

        /// <summary>
        /// The kb-key object is read twice: once for the plain KeyCode table and once for the
        /// ResponseKey table.
        /// </summary>
        private void CreateReferencedProperties(JsonObject json) {
            _labelsJson = LabelsJson(json);
            CreateColorDictionary((JsonObject)json["color"]);
            CreateTimingDictionary((JsonObject)json["timing"]);
            CreateKBKeyDictionary((JsonObject)json["kb-key"]);
            CreateResponseKeyDictionary((JsonObject)json["kb-key"]);
        }
        
        
        // Parse the labels from the MF Battery as Script configuration
        private JsonObject LabelsJson(JsonObject json) {
            // Only the English labels are used. The text, en and labels objects must all be
            // present.
            JsonValue labels = json["text"];
            labels = labels["en"];
            return (JsonObject)labels["labels"];
        }
        
        public Dictionary<string, Color> Colors { get; set; }

        // Parse the key,Color dictionary from the MF Battery as Script configuration
        private void CreateColorDictionary(JsonObject json) {
            // Colors is rebuilt on each call. The "* NOTE" entry is skipped, and unparsable values
            // are logged and left out.
            Colors = new Dictionary<string, Color>();
            foreach (KeyValuePair<string, JsonValue> item in json) {
                string key = item.Key;
                string value = item.Value.ToString();
                
                // Ignore * NOTE key
                if (key == "* NOTE")
                    continue;
                
                // Remove quotes from the string
                value = value.Trim('"');
                
                if (ColorUtility.TryParseHtmlString(value, out Color colorValue)) {
                    Colors.Add(key, colorValue);
                }
                else {
                    Debug.LogWarning("Failed to parse color string for: " + key);
                }
            }
        }
        
        // Parse the key,Timing dictionary from the MF Battery as Script configuration
        private void CreateTimingDictionary(JsonObject json) {
            _timingDict = new Dictionary<string, ElementTiming>();
            foreach (KeyValuePair<string, JsonValue> item in json) {
                // A missing or non-numeric delay or duration becomes 0. For example, {"delay":
                // 500} gives delay 500 and duration 0.
                _timingDict.Add(item.Key, new ElementTiming() {
                    delay = item.Value["delay"].IsNumber ? (float)item.Value["delay"].AsNumber : 0,
                    duration = item.Value["duration"].IsNumber ? (float)item.Value["duration"].AsNumber : 0,
                });
            }
        }
        
        // Parse the key,KeyCode dictionary from the MF Battery as Script configuration
        private void CreateKBKeyDictionary(JsonObject json) {
            _kbKeyDict = new Dictionary<string, KeyCode>();
            foreach (KeyValuePair<string, JsonValue> item in json) {
                string name = item.Value.ToString().ToUpper();
                name = name.Trim('"');
                if (!string.IsNullOrEmpty(name))
                    _kbKeyDict[item.Key] = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
            }
        }
        
        // Parse the key,ResponseKey dictionary from the MF Battery as Script configuration
        private void CreateResponseKeyDictionary(JsonObject json) {
            // Label holds the upper-cased name. For example, j gives Key KeyCode.J and Label "J".
            // Empty values are skipped.
            _responseKeyDict = new Dictionary<string, ResponseKey>();
            foreach (KeyValuePair<string, JsonValue> item in json) {
                string name = item.Value.ToString().ToUpper();
                name = name.Trim('"');
                if (!string.IsNullOrEmpty(name))
                    _responseKeyDict.Add(item.Key,
                        new ResponseKey() {
                            Key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true),
                            Label = name
                        }
                    );
            }
        }
        
        /// <summary>
        /// Flat trials carry no stimulus, response or timing lists.
        /// </summary>
        private void ParseSimpleTrials(JsonArray json) {
            // Check if json is null
            if (json == null) return;
            Items = new List<DmccStroopDatasetItem>();
            foreach (var item in json)
            {
                Items.Add(new DmccStroopDatasetItem
                {
                    condition = (string)item["condition"],
                    trialType = (string)item["trialType"],
                    stimLabel = (string)item["stimLabel"],
                    stimColor = (string)item["stimColor"],
                    correctColor = (string)item["correctResponse"],
                    trialSwitch = (string)item["TrialSwitch"],
                });
            }
        }
    }
}
