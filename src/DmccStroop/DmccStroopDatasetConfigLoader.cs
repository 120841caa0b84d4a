/*
 * Builds the list of Stroop trial items from dataset JSON. ParseArray maps a flat array of trial
 * records field by field. ParseJson reads an object holding shared tables (color, timing, kb-key
 * and English text labels) and turns them into dictionaries first. It then uses those dictionaries
 * to resolve each trial's stimulus elements, flankers, response keys and response elements. Label
 * lookups depend on _textJson, which ParseJson sets before reading any trial.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using JALVOTIA;
using LightJson;


namespace DmccStroop
{
    public class DmccStroopDatasetConfigLoader : DatasetConfigLoader, IDmccStroopDatasetConfigLoader
    
    {
        /// <summary>
        /// Every parse call replaces this with a new list instead of appending to the old one.
        /// </summary>
        public List<DmccStroopDatasetItem> Items { get; set; }

        private JsonObject _timingJson;
        private JsonObject _colorJson;
        private JsonObject _kbKeyJson;
        private JsonObject _textJson;

        /// <summary>
        /// Set by CreateColorDictionary; every item built in ParseJson holds a reference to this
        /// same dictionary instance.
        /// </summary>
        public Dictionary<string, Color> ColorDict { get; set; }


        /// <summary>
        /// A null array leaves Items unchanged. Each element becomes one item with renamed fields,
        /// e.g. "trial-n" goes to trialN, "correctResponse" to correctColor and "TrialSwitch" to
        /// trialSwitch.
        /// </summary>
        protected override void ParseArray(JsonArray json)
        {
            if (json == null)
            {
                return;
            }

            Items = new List<DmccStroopDatasetItem>();
            foreach(var _json in json)
            {
                Items.Add(new DmccStroopDatasetItem {
                    condition = _json["condition"],
                    trialN = _json["trial-n"],
                    trialType = _json["trialType"],
                    stimLabel = _json["stimLabel"],
                    stimColor = _json["stimColor"],
                    correctColor = _json["correctResponse"],
                    trialSwitch = _json["TrialSwitch"]
                });
            }
        }

        protected override void ParseJson(JsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }

            // Runs before the trial loop because each item copies the ColorDict reference when it
            // is constructed.
            CreateColorDictionary(jsonObject);

            // Keyed by timing name; used below to turn a stimulus element's opt-timing name into
            // an ElementTiming.
            Dictionary<string, ElementTiming> timingDictionary = CreateElementTimingDictionary(jsonObject);

            // Must be assigned before the loop, since Label reads from this labels object.
            _textJson = jsonObject["text"]["en"]["labels"].AsJsonObject;
            
            Debug.Log($"Text: {_textJson}\n");

            var trials = jsonObject["trials"].AsJsonArray;

            Items = new List<DmccStroopDatasetItem>();

            foreach (JsonValue trialJson in trials)
            { 
                var metaJson = trialJson["meta"];


                // A trial whose meta is not a JSON object is skipped and produces no item.
                if (metaJson.IsJsonObject)
                {
                   
                    var stimElementsJson = trialJson["stim"]["elements"].AsJsonArray;
                    var responseElementsJson = trialJson["response"]["elements"].AsJsonArray;
                    var correctResponseJson = trialJson["correctResponse"];
                    
                    // stimulusDuration is the delay of the top-level timing entry named "second";
                    // if that entry is missing, the dictionary indexer throws
                    // KeyNotFoundException. KeyDict is rebuilt from the top-level kb-key table for
                    // each trial.
                    var item = new DmccStroopDatasetItem
                    {
                        condition = metaJson["condition"],
                        trialType = metaJson["trial-type"],
                        trialSwitch = metaJson["trial-switch"],
                        trialN = metaJson["trial-n"],
                        correctColor = correctResponseJson,
                        Responses = new List<DmccStroopDataSetResponseItem>(),
                        Stimulus = new List<DmccStroopDataSetStimulusItem>(),
                        stimulusDuration = CreateTimingDictionary(jsonObject)["second"],
                        ColorDict = ColorDict,
                        KeyDict = CreateKBKeyDictionary(jsonObject)
                    };

                 
                    foreach (JsonValue stimElementJson in stimElementsJson)
                    {
                        var optTiming = stimElementJson["opt-timing"];
                        var stimItem = new DmccStroopDataSetStimulusItem
                        {
                            Type = stimElementJson["type"].ToString(),
                            Label = Label(stimElementJson["label"]),
                            Color = stimElementJson["color"],
                            Background = stimElementJson["background"],
                            Timing = stimElementJson["opt-timing"],
                            OptTiming = optTiming.IsNull == false ? timingDictionary[stimElementJson["opt-timing"]] : null,
                            Before = new List<Flanker>(),
                            After = new List<Flanker>()
                        };

                        // Flanker lists are filled only when the type contains "flankers" and both
                        // the before and after arrays are present; otherwise both lists stay
                        // empty.
                        if (stimItem.Type.Contains("flankers"))
                        {
                            var beforeJson = stimElementJson["before"].AsJsonArray;
                            var afterJson = stimElementJson["after"].AsJsonArray;

                            if (beforeJson != null && afterJson != null)
                            {
                                foreach (JsonValue flankerJson in beforeJson)
                                {
                                    var flanker = new Flanker
                                    {
                                        Type = flankerJson["type"],
                                        Label = Label(flankerJson["label"]),
                                        Color = flankerJson["color"],
                                        Background = flankerJson["background"],
                                        OptTiming = flankerJson["opt-timing"]
                                    };
                                    
                                    stimItem.Before.Add(flanker);
                                }

                                foreach (JsonValue flankerJson in afterJson)
                                {
                                    var flanker = new Flanker
                                    {
                                        Type = flankerJson["type"],
                                        Label = Label(flankerJson["label"]),
                                        Color = flankerJson["color"],
                                        Background = flankerJson["background"],
                                        OptTiming = flankerJson["opt-timing"]
                                    };

                                    stimItem.After.Add(flanker);
                                }
                            }
                        }

                        item.Stimulus.Add(stimItem);

                    }

                    foreach (JsonValue responseElementJson in responseElementsJson)
                    {
                        var respItem = new DmccStroopDataSetResponseItem
                        {
                            Value = responseElementJson["value"],
                            State = responseElementJson["state"],
                            OptKbKey = responseElementJson["opt-kb-key"]
                        };

                        // Resolves the logical key name through KeyDict. For example,
                        // "opt-kb-key": "left" with kb-key {"left":"a"} gives KeyCode.A. A value
                        // with no string form, or one not in KeyDict, gives KeyCode.None.
                        string opt = responseElementJson["opt-kb-key"];
                        
                        if (opt != null && item.KeyDict.ContainsKey(opt))
                        {
                            respItem.Key = item.KeyDict[opt];
                        }
                        else
                        {
                            respItem.Key = KeyCode.None;
                        }

                        // Element stays null when the response has no element object; the item
                        // configurator treats such a response as an audio response.
                        var elementJsonObject = responseElementJson["element"].AsJsonObject;
                        
                        if (elementJsonObject != null)
                        {
                            var elementItem = new ResponseElement
                            {
                                Type = elementJsonObject["type"],
                                Label = Label(elementJsonObject["label"]),
                                Color = elementJsonObject["color"],
                                Background = elementJsonObject["background"]
                            };

                            respItem.Element = elementItem;
                        }

                        item.Responses.Add(respItem);
                    }

                    Items.Add(item);
                }
            };
        }

        /// <summary>
        /// Null, empty and single-space keys each return "" and log a warning. Any other key is
        /// looked up in the labels object, so "" never reaches _textJson.
        /// </summary>
        private string Label(string key)
        {
            if(key == null)
            {
                Debug.LogWarning("key is null\n");
                return "";
            }

            if(key == "")
            {
                Debug.LogWarning("key is empty\n");
                return "";
            }

            if(key == " ")
            {
                Debug.LogWarning("key is space\n");
                return "";
            }

            return _textJson[key];
        }

        /// <summary>
        /// Stores the four top-level tables. Here _textJson holds the whole "text" object, not the
        /// text.en.labels object that ParseJson assigns.
        /// </summary>
        private void CreateReferencedProperties(JsonObject jsonObject)
        {
            _timingJson = jsonObject["timing"].AsJsonObject;
            _colorJson = jsonObject["color"].AsJsonObject;
            _kbKeyJson = jsonObject["kb-key"].AsJsonObject;
            _textJson = jsonObject["text"].AsJsonObject;

        }

        /// <summary>
        /// Builds an item from flat field names with empty Stimulus and Responses lists. KeyDict
        /// comes from the kb-key table of the object passed in.
        /// </summary>
        private DmccStroopDatasetItem ParseTrial(JsonObject json)
        {
            DmccStroopDatasetItem item = new DmccStroopDatasetItem
            {
                condition = json["condition"],
                trialType = json["trial-type"],
                trialSwitch = json["trial-switch"],
                stimLabel = json["stimLabel"],
                stimColor = json["stimColor"],
                correctColor = json["correctResponse"],
                stimulusDuration = json["stimulusDuration"],
                iti = json["iti"],
                BackgroundColor = json["BackgroundColor"],
                ShowBackground = json["ShowBackground"],
                Stimulus = new List<DmccStroopDataSetStimulusItem>(),
                Responses = new List<DmccStroopDataSetResponseItem>(),
                ColorDict = ColorDict,
                KeyDict = CreateKBKeyDictionary(json)
            };

            return item;
        }

        /// <summary>
        /// Copies raw strings, so Label is not resolved through the labels table here. It then
        /// applies the timing and flanker steps to the item.
        /// </summary>
        private DmccStroopDataSetStimulusItem ParseStimulusItem(JsonObject json)
        {
            var item = new DmccStroopDataSetStimulusItem
            {
                Type = json["type"],
                Label = json["label"],
                Color = json["color"],
                Background = json["background"]
            };

            //add timing
            AddStimulusTiming(item, json);

            //add flankers
            AddStimulusFlankers(item, json);

            return item;
        }

        private void AddStimulusTiming(DmccStroopDataSetStimulusItem toItem, JsonObject json)
        {
            var timingJson = json["opt-timing"];
            if (timingJson.IsJsonObject == false)
            {
                return;
            }
        }

        private void AddStimulusFlankers(DmccStroopDataSetStimulusItem toItem, JsonObject json)
        {
            // Only types containing "flanker" get Before and After lists; for other types these
            // lists are not set by this method.
            if (toItem.Type.Contains("flanker") == false)
            {
                return;
            }

            toItem.Before = new List<Flanker>();
            toItem.After = new List<Flanker>();
        }

        /// <summary>
        /// Create dictionary of logical keys with actual KeyCode values
        /// </summary>
        /// <param name="jsonObject"></param>
        /// <returns></returns>
        private Dictionary<string, KeyCode> CreateKBKeyDictionary(JsonValue jsonObject)
        {
            var kbKeyJson = jsonObject["kb-key"].AsJsonObject;
            var dict = new Dictionary<string, KeyCode>();
            foreach (var kvp in kbKeyJson)
            {
                // ToString of a JSON string keeps its quotes, hence the trim; e.g. "\"space\""
                // becomes SPACE and then KeyCode.Space. Empty values are skipped, a later
                // duplicate name overwrites an earlier one, and Enum.Parse throws
                // ArgumentException for a name that is not a KeyCode.
                string keyName = kvp.Value.ToString().ToUpper();
                keyName = keyName.Trim('\"');
                if (!string.IsNullOrEmpty(keyName))
                {
                    dict[kvp.Key] = (KeyCode)Enum.Parse(typeof(KeyCode), keyName, true);
                }
            }

            return dict;
        }

        /// <summary>
        /// Create dictionary of animation names with second duration values
        /// </summary>
        /// <param name="jsonObject"></param>
        /// <returns></returns>
        private Dictionary<string, float> CreateTimingDictionary(JsonValue jsonObject)
        {
            var toJson = jsonObject["timing"].AsJsonObject;

            var dict = new Dictionary<string, float>();

            foreach (var kvp in toJson)
            {
                string key = kvp.Key;
                // Only "delay" is read. Parsing with the invariant culture means "0.5" reads as
                // 0.5 under any system locale; e.g. {"second":{"delay":2}} maps "second" to 2f.
                string durString = kvp.Value["delay"].ToString();

                dict[key] = float.Parse(durString, CultureInfo.InvariantCulture);
            }

            return dict;
        }

        private Dictionary<string, ElementTiming> CreateElementTimingDictionary(JsonValue jsonObject)
        {
            var toJson = jsonObject["timing"].AsJsonObject;

            var dict = new Dictionary<string, ElementTiming>();

            foreach (var kvp in toJson)
            {
                string key = kvp.Key;

                // Duration is always 0 in this dictionary; only the delay comes from the JSON.
                dict.Add(key, new ElementTiming { delay = float.Parse(kvp.Value["delay"].ToString(), CultureInfo.InvariantCulture), duration = 0f });
            }

            return dict;
        }

        /// <summary>
        /// Create dictionary of color strings with Color equivalents
        /// </summary>
        /// <param name="jsonObject"></param>
        private void CreateColorDictionary(JsonObject jsonObject)
        {
            var colorJson = jsonObject["color"].AsJsonObject;
            var dict = new Dictionary<string, Color>();
            foreach (var kvp in colorJson)
            {
                string colorName = kvp.Key;
                string colorValue = kvp.Value.ToString();
                
                // Note inserted into table.
                if (colorName == "* NOTE")
                {
                    continue;
                }

                // After the quotes are trimmed, ColorUtility.TryParseHtmlString accepts forms such
                // as "#FF0000" or "red". A value that fails to parse is left out of the
                // dictionary, so a later ColorDict[name] lookup for it throws.
                colorValue = colorValue.Trim('\"');
                Color _color;
                if (ColorUtility.TryParseHtmlString(colorValue, out _color))
                {
                    dict[colorName] = _color;
                }
                else
                {
                    Debug.LogWarning("Failed to parse color string for: " + colorName);
                }
            }

            // Replaces the dictionary wholesale; items built by an earlier parse keep the old
            // instance.
            ColorDict = dict;
        }
    }
}
