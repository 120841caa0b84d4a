/*
 * Alternative loader that builds trials as DisplayElement lists and StimulusFlankers instead of
 * per-field strings. For an object input it first turns the color, timing, kb-key and
 * text.en.labels tables into fields. It then parses each trial with an object meta, resolving
 * labels, colors and timings through those tables as it reads. Array input is mapped field by
 * field into flat items. Trial items get an empty Responses list here.
 */
using System;
using System.Collections.Generic;
using JALVOTIA;
using LightJson;
using UnityEngine;


namespace DmccStroop
{
    public class KADmccStroopDatasetConfigLoader : DatasetConfigLoader, IDmccStroopDatasetConfigLoader
    {
        public List<DmccStroopDatasetItem> Items { get; set; }

        private JsonObject _labelsJson;
        private Dictionary<string, ElementTiming> _timingDict;
        private Dictionary<string, KeyCode> _kbKeyDict;
        /// <summary>
        /// Pairs each logical key name with its KeyCode and upper-cased key name.
        /// </summary>
        private Dictionary<string, ResponseKey> _responseKeyDict;

        protected override void ParseArray(JsonArray json)
        {
            ParseSimpleTrials(json);
        }

        protected override void ParseJson(JsonObject json)
        {
            ParseComplexTrials(json);
        }

        private void ParseComplexTrials(JsonObject json)
        {
            if (json == null)
            {
                return;
            }

            // Must run before ParseTrials, since ParseDisplayElement reads _labelsJson, Colors and
            // _timingDict.
            CreateReferencedProperties(json);

            ParseTrials(json);
        }

        private void ParseTrials(JsonObject json)
        {
            var _json = json["trials"].AsJsonArray;
            Items = new List<DmccStroopDatasetItem>();
            foreach (JsonValue _trialJson in _json)
            {
                // Trials whose meta is not a JSON object are skipped.
                if (_trialJson["meta"].IsJsonObject)
                {
                    ParseTrial((JsonObject)_trialJson);
                }
            }
        }

        private void ParseTrial(JsonObject json)
        {
            var item = new DmccStroopDatasetItem();

            var meta = json["meta"];
            item.condition = (string)meta["condition"];
            item.trialType = (string)meta["trial-type"];
            item.trialSwitch = (string)meta["trial-switch"];

            item.Responses = new List<DmccStroopDataSetResponseItem>();
            
            // Besides returning the non-flanker elements, ParseStimuli may set item.Flankers.
            item.stimulusElements = ParseStimuli(item, json);
            
            Items.Add(item);
        }

        private List<DisplayElement> ParseStimuli(DmccStroopDatasetItem item, JsonObject json)
        {
            var elements = new List<DisplayElement>();

            var _stimJson = json["stim"]["elements"];
            var _elements = _stimJson.AsJsonArray;

            foreach(JsonValue _json in _elements)
            {
                // Flanker elements go to item.Flankers, where a later one replaces an earlier one,
                // and are left out of the returned list.
                if((_json["type"]).ToString().Contains("flanker")) {
                    item.Flankers = StimulusFlankers((JsonObject)_json);
                }
                else
                {
                    elements.Add(ParseDisplayElement((JsonObject)_json));

                } 
            }

            return elements;
        }

        private DisplayElement ParseDisplayElement(JsonObject json)
        {
            // Label, color and background are looked up by name. A color or background name
            // missing from Colors makes the dictionary indexer throw.
            return new DisplayElement
            {
                Type = json["type"],
                Label = _labelsJson[json["label"]],
                Timing = DisplayElementTiming(json),
                Color = Colors[json["color"]],
                Background = Colors[json["background"]]
            };
        }

        private ElementTiming DisplayElementTiming(JsonObject json)
        {
            // A JSON null opt-timing gives no timing; any other value must be a key in
            // _timingDict.
            if (json["opt-timing"].IsNull)
            {
                return null;
            }
            else
            {
                return _timingDict[json["opt-timing"]];
            }
        }

        private StimulusFlankers StimulusFlankers(JsonObject json)
        {
            return new StimulusFlankers
            {
                Before = Flankers(json["before"].AsJsonArray),
                After = Flankers(json["after"].AsJsonArray)
            };
        }

        private List<DisplayElement> Flankers(JsonArray json)
        {
            var elements = new List<DisplayElement>();

            foreach (JsonValue flankerValue in json)
            {
                elements.Add(ParseDisplayElement(flankerValue.AsJsonObject));
            }

            return elements;
        }

        /// <summary>
        /// Builds one ResponseItem per response element, each with its key and display element
        /// resolved through the shared tables.
        /// </summary>
        private List<ResponseItem> ParseResponseElements(JsonObject json)
        {
            var responseItems = new List<ResponseItem>();

            var _responseJson = json["response"]["elements"];
            var _elements = _responseJson.AsJsonArray;


            foreach (JsonValue _json in _elements)
            {
                responseItems.Add(ParseResponseItem((JsonObject)_json));
            }

            return responseItems;
        }

        private ResponseItem ParseResponseItem(JsonObject json)
        {
            return new ResponseItem
            {
                Value = json["value"],
                State = json["state"],
                responseKey = ParseResponseKey(json),
                Element = ParseDisplayElement((JsonObject)json["element"])
            };
        }

        private ResponseKey ParseResponseKey(JsonObject json)
        {
            // A null opt-kb-key gives no ResponseKey; any other value must be a key in
            // _responseKeyDict.
            if (json["opt-kb-key"].IsNull)
            {
                return null;
            }
            else
            {
                return _responseKeyDict[json["opt-kb-key"]];
            }
        }
        private void CreateReferencedProperties(JsonObject json)
        {
            _labelsJson = LabelsJson(json);

            CreateColorDictionary((JsonObject)json["color"]);

            CreateTimingDictionary((JsonObject)json["timing"]);

            // The same kb-key table feeds both the KeyCode dictionary and the ResponseKey
            // dictionary.
            CreateKBKeyDictionary((JsonObject)json["kb-key"]);

            CreateResponseKeyDictionary((JsonObject)json["kb-key"]);
        }

        private JsonObject LabelsJson(JsonObject json)
        {
            JsonValue _json;

            _json = json["text"];
            _json = _json["en"];
            return (JsonObject)_json["labels"];
        }

        public Dictionary<string, Color> Colors { get; set; }

        /// <summary>
        /// Create dictionary of color strings with Color equivalents
        /// </summary>
        /// <param name="json"></param>
        private void CreateColorDictionary(JsonObject json)
        {
            Colors = new Dictionary<string, Color>();

            foreach (var kvp in json)
            {
                string colorName = kvp.Key;
                string colorValue = kvp.Value.ToString();

                // Note inserted into JSON.
                if (colorName == "* NOTE")
                {
                    continue;
                }

                colorValue = colorValue.Trim('\"');
                Color _color;
                if (ColorUtility.TryParseHtmlString(colorValue, out _color))
                {
                    Colors.Add(colorName, _color);
                }
                else
                {
                    Debug.LogWarning("Failed to parse color string for: " + colorName);
                }
            }
        }

        private void CreateTimingDictionary(JsonObject json)
        {
            _timingDict = new Dictionary<string, ElementTiming>();

            foreach (var kvp in json)
            {
                _timingDict.Add(kvp.Key,
                    new ElementTiming
                    {
                        delay = kvp.Value["delay"].IsNumber ? (float)kvp.Value["delay"].AsNumber : 0f,
                        duration = kvp.Value["duration"].IsNumber ? (float)kvp.Value["duration"].AsNumber : 0f
                    }
                );
            }
        }


        private void CreateKBKeyDictionary(JsonObject json)
        {
            _kbKeyDict = new Dictionary<string, KeyCode>();
            foreach (var kvp in json)
            {
                string keyName = kvp.Value.ToString().ToUpper();
                keyName = keyName.Trim('\"');
                if (!string.IsNullOrEmpty(keyName))
                {
                    _kbKeyDict[kvp.Key] = (KeyCode)Enum.Parse(typeof(KeyCode), keyName, true);
                }
            }
        }

        private void CreateResponseKeyDictionary(JsonObject json)
        {
            _responseKeyDict = new Dictionary<string, ResponseKey>();
            foreach (var kvp in json)
            {
                string keyName = kvp.Value.ToString().ToUpper();
                keyName = keyName.Trim('\"');
                if (!string.IsNullOrEmpty(keyName))
                {
                    // Label keeps the upper-cased, unquoted name; e.g. "space" gives Key
                    // KeyCode.Space and Label "SPACE". Enum.Parse throws ArgumentException for a
                    // name that is not a KeyCode.
                    _responseKeyDict.Add(kvp.Key,
                        new ResponseKey 
                        { 
                            Key = (KeyCode)Enum.Parse(typeof(KeyCode), keyName, true),
                            Label = keyName
                        });
                }
            }
        }

        private void ParseSimpleTrials(JsonArray json)
        {
            // A null array leaves Items unchanged; otherwise Items is replaced with one flat item
            // per array element.
            if (json == null)
            {
                return;
            }

            Items = new List<DmccStroopDatasetItem>();
            foreach (var _json in json)
            {
                Items.Add(new DmccStroopDatasetItem
                {
                    condition = _json["condition"],
                    trialType = _json["trialType"],
                    stimLabel = _json["stimLabel"],
                    stimColor = _json["stimColor"],
                    correctColor = _json["correctResponse"],
                    trialSwitch = _json["TrialSwitch"]
                });
            }
        }
    }
}
