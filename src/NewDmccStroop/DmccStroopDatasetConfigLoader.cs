/*
 * Turns a JSON task configuration into a list of DmccStroopDatasetItem trials and a shared
 * name-to-Color table. ParseArray takes a flat array and maps each entry field by field onto one
 * item. ParseJson takes a structured object. It first builds the color table and a
 * name-to-ElementTiming table from the top-level "color" and "timing" objects, and keeps the
 * English labels object for Label to read. It then walks "trials", turning each trial's stim
 * elements into stimulus items with before/after flankers, and its response elements into response
 * items with resolved KeyCodes. Both parsers replace Items instead of appending to it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LightJson;
using UnityEngine;

namespace NewDmccStroop {
    public class DmccStroopDatasetConfigLoader : JALVOTIA.DatasetConfigLoader, IDmccStroopDatasetConfigLoader {
        public List<DmccStroopDatasetItem> Items { get; set; }
        /// <summary>
        /// Filled by CreateColorDictionary during ParseJson; the same dictionary instance is handed
        /// to every trial item, so trials share one color table.
        /// </summary>
        public Dictionary<string, Color> ColorDict { get; set; }
        private JsonObject _timingJson;
        private JsonObject _colorJson;
        private JsonObject _kbKeyJson;
        /// <summary>
        /// Holds the "text" → "en" → "labels" object that Label resolves keys against; ParseJson
        /// sets it before any trial is parsed, because every stimulus, flanker and response label
        /// goes through Label.
        /// </summary>
        private JsonObject _textJson;

        // Parse the testing configuration JSON
        protected override void ParseArray(JsonArray json) {
            // A null array leaves Items as it was, whether that is an earlier list or null.
            if (json == null) return;
            // A new list is created on each call, so items from a previous parse are dropped.
            Items = new List<DmccStroopDatasetItem>();
            foreach (var item in json)
            {
                Items.Add(new DmccStroopDatasetItem
                {
                    condition = (string)item["condition"],
                    trialN = (int)item["trial-n"],
                    trialType = (string)item["trialType"],
                    stimLabel = (string)item["stimLabel"],
                    stimColor = (string)item["stimColor"],
                    correctColor = (string)item["correctResponse"],
                    trialSwitch = (string)item["TrialSwitch"],
                });
            }
        }

        // Parse the MF Battery configuration JSON
        protected override void ParseJson(JsonObject jsonObject) {
            // A null object returns before anything is built, leaving ColorDict and Items
            // unchanged.
            if (jsonObject == null) return;

            //============ REFERENCED OBJECTS ============
            // Dictionary of timings
            CreateColorDictionary(jsonObject);
            
            // Maps each timing name to an ElementTiming, used below to resolve a stimulus's
            // "opt-timing" name into its timing object.
            Dictionary<string , ElementTiming> timings = CreateElementTimingDictionary(jsonObject);

            // Get the label text for each Label key by referencing the "text" object in the JSON
            _textJson = jsonObject["text"]["en"]["labels"].AsJsonObject;
            Debug.Log(string.Format("Text: {0}\n", _textJson));
            
            //============ TRIALS ============
            //Create Stimulus items from each trial
            JsonArray trials = jsonObject["trials"].AsJsonArray;
            // Starts a fresh list, so a second ParseJson call replaces rather than extends the
            // trials.
            Items = new List<DmccStroopDatasetItem>();
            foreach (var trial in trials)
            {
                // If the trial is part of a sequence (if it has a "meta" object) then ignore everything 
                // that comes before it. This effectively skips the pseudo-trials that exist in scripts
                // that were converted from My First Battery (MFB)
                JsonValue meta = trial["meta"];
                // Any trial whose "meta" is missing or not a JSON object is skipped and produces
                // no item.
                if(!meta.IsJsonObject) continue;

                // Create JsonArrays for all the elements that need to be more thoroughly processed.
                JsonArray stim = trial["stim"]["elements"].AsJsonArray;
                JsonArray response = trial["response"]["elements"].AsJsonArray;
                // In the item built below, stimulusDuration is the delay of the "timing" entry
                // named "second". That table is rebuilt for every trial, and a config without a
                // "second" timing makes the dictionary indexer throw KeyNotFoundException. KeyDict
                // is also rebuilt per trial from "kb-key", while ColorDict is the single shared
                // table.
                JsonValue correctResponse = trial["correctResponse"];

                // Create the DmccStroopDatasetItem for this trial
                DmccStroopDatasetItem dataItem = new DmccStroopDatasetItem
                {
                    condition = (string)meta["condition"],
                    trialType = (string)meta["trial-type"],
                    trialSwitch = (string)meta["trial-switch"],
                    trialN = (int)meta["trial-n"],
                    correctColor = (string)correctResponse,
                    Responses = new List<DmccStroopDataSetResponseItem>(),
                    Stimulus = new List<DmccStroopDataSetStimulusItem>(),
                    // Referenced objects
                    stimulusDuration = CreateTimingDictionary(jsonObject)["second"],
                    ColorDict = ColorDict,
                    KeyDict = CreateKBKeyDictionary(jsonObject),
                };

                // Create the stimulus items
                foreach (var item in stim)
                {
                    // When "opt-timing" is JSON null, OptTiming stays null. Otherwise the name
                    // must exist in timings or the lookup throws. Timing keeps the raw name either
                    // way.
                    JsonValue optTiming = item["opt-timing"];
                    
                    // Create the stimulus item
                    DmccStroopDataSetStimulusItem sItem = new DmccStroopDataSetStimulusItem
                    {
                        Type = item["type"].ToString(),
                        Label = Label((string)item["label"]),
                        Color = (string)item["color"],
                        Background = (string)item["background"],
                        Timing = (string)item["opt-timing"],
                        OptTiming = optTiming.IsNull ? null : timings[(string)item["opt-timing"]],
                        Before = new List<Flanker>(),
                        After = new List<Flanker>(),
                    };
                
                    // If the stimulus item is of type flankers, then parse the flankers
                    if(sItem.Type.Contains("flankers")) {
                        // Reached only when the type text contains "flankers"; both "before" and
                        // "after" must be arrays for any flanker to be read.
                        JsonArray before = item["before"].AsJsonArray;
                        JsonArray after = item["after"].AsJsonArray;
                        
                        // If either side is missing or not an array, neither side is parsed and
                        // both flanker lists stay empty.
                        if (before != null && after != null) {
                            // Create the before flankers
                            foreach (var b in before)
                            {
                                // Unlike the stimulus item, a flanker keeps its "opt-timing" as
                                // the raw timing name and does not resolve it to an ElementTiming.
                                Flanker f = new Flanker
                                {
                                    Type = (string)b["type"],
                                    Label = Label((string)b["label"]),
                                    Color = (string)b["color"],
                                    Background = (string)b["background"],
                                    OptTiming = (string)b["opt-timing"],
                                };
                                
                                sItem.Before.Add(f);
                            }
                            
                            // Create the after flankers
                            foreach (var a in after)
                            {
                                Flanker f = new Flanker
                                {
                                    Type = (string)a["type"],
                                    Label = Label((string)a["label"]),
                                    Color = (string)a["color"],
                                    Background = (string)a["background"],
                                    OptTiming = (string)a["opt-timing"],
                                };
                                
                                sItem.After.Add(f);
                            }
                        }
                    }

                    // Flanker stimuli are added like any other stimulus, carrying their flankers
                    // in Before and After.
                    dataItem.Stimulus.Add(sItem);
                }
                foreach (var item in response)
                {
                    // Create the response item
                    DmccStroopDataSetResponseItem rItem = new DmccStroopDataSetResponseItem
                    {
                        Value = (string)item["value"],
                        State = (string)item["state"],
                        OptKbKey = (string)item["opt-kb-key"]
                    };

                    // Get KeyCode from dictionary using opt-kb-key
                    string key = (string)item["opt-kb-key"];
                    // A missing or null "opt-kb-key", or one not defined under "kb-key", falls
                    // through to KeyCode.None below.
                    if (key != null && dataItem.KeyDict.ContainsKey(key)) {
                        rItem.Key = dataItem.KeyDict[key];
                    } else {
                        rItem.Key = KeyCode.None;
                    }
                    
                    // "element" is optional; when it is absent, Element stays null, and
                    // DmccStroopItemConfigurator.SetResponses treats such a response as expecting
                    // audio.
                    if(item["element"].AsJsonObject != null) {
                        rItem.Element = new ResponseElement
                        {
                            Type = (string)item["element"]["type"],
                            Label = Label((string)item["element"]["label"]),
                            Color = (string)item["element"]["color"],
                            Background = (string)item["element"]["background"],
                        };
                    }
                    dataItem.Responses.Add(rItem);
                }

                // Add the trial to the list of items
                Items.Add(dataItem);
            }
        }
        
        // Get the text for the given key
        private string Label(string key) {
            // Null, empty and single-space keys each log a warning and yield an empty label
            // instead of being looked up.
            if(key == null) {
                Debug.LogWarning("key is null\n");
                return "";
            }
            if(key == "") {
                Debug.LogWarning("key is empty\n");
                return "";
            }
            if(key == " ") {
                Debug.LogWarning("key is space\n");
                return "";
            }
            // Any other key is resolved against the labels object, which ParseJson must have set
            // first.
            return (string)_textJson[key];
        }
        
        // Get the referenced objects from the MF Battery JSON
        private void CreateReferencedProperties(JsonObject jsonObject) {
            // Stores the four top-level reference objects in fields; unlike ParseJson, it keeps
            // the whole "text" object rather than its "en" labels.
            _timingJson = jsonObject["timing"].AsJsonObject;
            _colorJson = jsonObject["color"].AsJsonObject;
            _kbKeyJson = jsonObject["kb-key"].AsJsonObject;
            _textJson = jsonObject["text"].AsJsonObject;
        }

        // Parse a trial from the MF Battery JSON
        private DmccStroopDatasetItem ParseTrial(JsonObject json) {
            // Reads flat fields straight from the trial object. KeyDict comes from this same
            // object's "kb-key", so the trial itself must carry a "kb-key" object. Stimulus and
            // Responses start empty.
            return new DmccStroopDatasetItem {
                condition = (string)json["condition"],
                trialType = (string)json["trial-type"],
                trialSwitch = (string)json["trial-switch"],
                stimLabel = (string)json["stimLabel"],
                stimColor = (string)json["stimColor"],
                correctColor = (string)json["correctResponse"],
                stimulusDuration = (int)json["stimulusDuration"],
                iti = (int)json["iti"],
                BackgroundColor = (string)json["BackgroundColor"],
                ShowBackground = (bool)json["ShowBackground"],
                Stimulus = new List<DmccStroopDataSetStimulusItem>(),
                Responses = new List<DmccStroopDataSetResponseItem>(),
                ColorDict = ColorDict,
                KeyDict = CreateKBKeyDictionary(json),
            };
        }

        // Parse a stimulus from the MF Battery JSON
        private DmccStroopDataSetStimulusItem ParseStimulusItem(JsonObject json) {
            // Label keeps the raw label key here; it is not resolved through Label.
            DmccStroopDataSetStimulusItem item = new DmccStroopDataSetStimulusItem {
                Type = (string)json["type"],
                Label = (string)json["label"],
                Color = (string)json["color"],
                Background = (string)json["background"],
            };
            AddStimulusTiming(item, json);
            AddStimulusFlankers(item, json);
            return item;
        }

        private void AddStimulusTiming(DmccStroopDataSetStimulusItem toItem, JsonObject json) {
            JsonObject optTimingJ = json["opt-timing"].AsJsonObject;
            if (optTimingJ == null) return;
        }

        // Create empty flanker lists for a flanker stimulus item
        private void AddStimulusFlankers(DmccStroopDataSetStimulusItem toItem, JsonObject json) {
            // Matches any type containing "flanker", "flankers" included, and gives such items new
            // empty Before and After lists; other items are left untouched.
            if (!toItem.Type.Contains("flanker")) return;

            toItem.Before = new List<Flanker>();
            toItem.After = new List<Flanker>();
        }

        /// <summary>
        /// Values are serialized, upper-cased and stripped of quotes, then parsed
        /// case-insensitively: a "kb-key" entry of "a" becomes "\"A\"", then "A", then KeyCode.A.
        /// Empty names are skipped. A name that is not a KeyCode member makes Enum.Parse throw
        /// ArgumentException.
        /// </summary>
        private Dictionary<string, KeyCode> CreateKBKeyDictionary(JsonValue jsonObject) {
            JsonObject kbKeyJson = jsonObject["kb-key"].AsJsonObject;
            var dict = new Dictionary<string, KeyCode>();
            foreach (var kvp in kbKeyJson) {
                string name = kvp.Value.ToString().ToUpper();
                name = name.Trim('"');
                
                if (!string.IsNullOrEmpty(name))
                    dict[kvp.Key] = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
            }
            return dict;
        }
        
        /// <summary>
        /// Maps each timing name to its "delay" value only. For example, {"second": {"delay": 2}}
        /// gives second → 2. float.Parse uses the invariant culture's number format.
        /// </summary>
        private Dictionary<string, float> CreateTimingDictionary(JsonValue jsonObject) {
            // Each timing entry needs a "delay" whose text float.Parse accepts under the invariant
            // culture, or the call throws. ParseJson calls this once per trial.
            JsonObject timingJson = jsonObject["timing"].AsJsonObject;
            var dict = new Dictionary<string, float>();
            foreach (var kvp in timingJson) {
                string key = kvp.Key;
                string value = kvp.Value["delay"].ToString();
                dict[key] = float.Parse(value, CultureInfo.InvariantCulture);
            }
            return dict;
        }

        /// <summary>
        /// Like CreateTimingDictionary but builds ElementTiming objects: an entry {"delay": 0.5}
        /// gives delay 0.5 and duration 0. Duration is always 0, whatever the JSON holds.
        /// </summary>
        private Dictionary<string, ElementTiming> CreateElementTimingDictionary(JsonValue jsonObject) {
            JsonObject timingJson = jsonObject["timing"].AsJsonObject;
            var dict = new Dictionary<string, ElementTiming>();
            foreach (var kvp in timingJson) {
                string key = kvp.Key;
                
                // Create ElementTiming object
                dict.Add(key, new ElementTiming() {
                    delay = float.Parse(kvp.Value["delay"].ToString(), CultureInfo.InvariantCulture),
                    duration = 0,
                });
            }
            return dict;
        }

        /// <summary>
        /// The "* NOTE" entry is skipped. Other values lose their quotes and go through
        /// ColorUtility.TryParseHtmlString, so "#00FF00" becomes opaque green. Unparsable entries
        /// are only logged and left out, so a later lookup of that name in ColorDict throws. The
        /// finished table replaces ColorDict.
        /// </summary>
        private void CreateColorDictionary(JsonObject jsonObject) {
            var colorJson = jsonObject["color"].AsJsonObject;
            var dict = new Dictionary<string, Color>();
            foreach (var kvp in colorJson) {
                string key = kvp.Key;
                string value = kvp.Value.ToString();

                if (key == "* NOTE")
                    continue;

                // Remove quotes from the string
                value = value.Trim('"');

                if (ColorUtility.TryParseHtmlString(value, out var color)) {
                    dict[key] = color;
                } else {
                    Debug.LogWarning("Failed to parse color string for: " + key);
                }
            }
            ColorDict = dict;
        }
    }
}
