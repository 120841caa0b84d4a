/*
 * Parses the dataset JSON into trial items: first the timing and color maps, then the named trial
 * elements, then one item per entry in trials. Each item gets its stimulus elements, its response
 * options with their timings, a reference to the shared color map and its correct response index.
 */
using System.Collections.Generic;
using UnityEngine;
using LightJson;
using JALVOTIA;

namespace NewMuriMulti
{
    public class MuriMultiDatasetConfigLoader : DatasetConfigLoader
    {
        private Dictionary<string, ElementTiming> _elementTiming;
        private Dictionary<string, Color> _colorDictionary;

        public List<MuriMultiDatasetItem> Items { get; set; }
        public Dictionary<string, JsonObject> TrialElements { get; set; }

        protected override void ParseJson(JsonObject json)
        {
            // Timing and color must be parsed before trials. Every stimulus and response calls
            // TimingWithKey, and items built before ParseColor would capture a null color map.
            ParseTiming((JsonObject)json["timing"]);
            ParseColor((JsonObject)json["color"]);
            ParseTrialElements((JsonObject)json["trialElements"]);
            ParseArray((JsonArray)json["trials"]);
        }

        private void ParseTrialElements(JsonObject json)
        {
            if (json == null)
            {
                return;
            }

            TrialElements = new Dictionary<string, JsonObject>();
            foreach (KeyValuePair<string, JsonValue> pair in json)
            {
                TrialElements.Add(pair.Key, (JsonObject)pair.Value);
            }
        }

        private void ParseTiming(JsonObject json)
        {
            // Maps each timing name, such as fixation or response, to its delay and duration, read
            // as numbers and narrowed to float.
            _elementTiming = new Dictionary<string, ElementTiming>();
            foreach (KeyValuePair<string, JsonValue> pair in json)
            {
                _elementTiming.Add(pair.Key, new ElementTiming
                {
                    delay = (float)pair.Value["delay"].AsNumber,
                    duration = (float)pair.Value["duration"].AsNumber
                });
            }
        }

        /// <summary>
        /// A found timing is returned as the stored instance, so all items using one key share one
        /// object. A missing key logs an error and returns a new timing with float.MaxValue delay
        /// and duration.
        /// </summary>
        private ElementTiming TimingWithKey(string key)
        {
            if (_elementTiming.TryGetValue(key, out ElementTiming timing))
            {
                return timing;
            }

            Debug.LogError($"No timing found for key: {key}");
            return new ElementTiming { delay = float.MaxValue, duration = float.MaxValue };
        }

        protected override void ParseArray(JsonArray json)
        {
            if (json == null)
            {
                return;
            }

            // Items is replaced, not appended to. If trials is absent, the early return leaves
            // Items as it was.
            Items = new List<MuriMultiDatasetItem>();
            foreach (JsonValue trial in json)
            {
                Debug.Log($"trialJsone: {trial}\n");
                // The 0.25 itiDuration is a default that MuriMultiDataSource overwrites from its
                // timing config. stimA, stimB and probe are fixed labels, and colorDictionary is
                // the same dictionary for every item.
                Items.Add(new MuriMultiDatasetItem
                {
                    itiDuration = 0.25f,
                    stimA = "solid",
                    stimB = "dotted",
                    probe = "edge",
                    stimulusItems = StimulusItems((JsonObject)trial["stim"]),
                    responseItems = ResponseItems((JsonObject)trial["response"]),
                    colorDictionary = _colorDictionary,
                    correct = (int)trial["correctResponse"]
                });
            }
        }

        private void ParseColor(JsonObject json)
        {
            if (json == null)
            {
                return;
            }

            _colorDictionary = new Dictionary<string, Color>();
            foreach (KeyValuePair<string, JsonValue> pair in json)
            {
                string key = pair.Key;
                // A string value's text still carries its JSON quotes, which the Trim below
                // removes; "\"#FF8800\"" becomes #FF8800 before TryParseHtmlString.
                string value = pair.Value.ToString();

                // The * NOTE entry is skipped and never parsed as a color.
                if (key == "* NOTE")
                {
                    continue;
                }

                value = value.Trim('"');
                if (ColorUtility.TryParseHtmlString(value, out Color color))
                {
                    _colorDictionary[key] = color;
                }
                else
                {
                    // A color that fails to parse is left out of the map, so a lookup for that
                    // name finds nothing.
                    Debug.LogWarning($"Failed to parse color string for: {key}");
                }
            }
        }

        /// <summary>
        /// A label of na becomes an empty string, and every stimulus shares the one fixation timing
        /// object.
        /// </summary>
        private List<MuriMultiStimulusItem> StimulusItems(JsonObject stimJson)
        {
            JsonArray elements = (JsonArray)stimJson["elements"];
            List<MuriMultiStimulusItem> items = new List<MuriMultiStimulusItem>();
            foreach (JsonValue element in elements)
            {
                items.Add(new MuriMultiStimulusItem
                {
                    slotName = (string)element["slot"],
                    shapeName = (string)element["shape"],
                    colorName = (string)element["color"],
                    orientationName = (string)element["orientation"],
                    edgeName = (string)element["edge"],
                    label = element["label"] == "na" ? "" : (string)element["label"],
                    topLabel = (string)element["topLabel"],
                    bottomLabel = (string)element["bottomLabel"],
                    bottomLabelColor = (string)element["bottomLabelColor"],
                    fixationTiming = TimingWithKey("fixation")
                });
            }
            return items;
        }

        /// <summary>
        /// Each response entry holds state and position, with image and label inside its nested
        /// element object. All responses share the response timing.
        /// </summary>
        private List<MurMultiResponseItem> ResponseItems(JsonObject responseJson)
        {
            JsonArray elements = (JsonArray)responseJson["elements"];
            List<MurMultiResponseItem> items = new List<MurMultiResponseItem>();
            foreach (JsonValue response in elements)
            {
                JsonValue element = response["element"];
                items.Add(new MurMultiResponseItem
                {
                    state = (string)response["state"],
                    imageName = (string)element["image"],
                    label = element["label"] == "na" ? "" : (string)element["label"],
                    timing = TimingWithKey("response"),
                    position = (string)response["position"]
                });
            }
            return items;
        }

        /// <summary>
        /// Resolves a trial's element names against TrialElements in listed order, skipping names
        /// with no entry.
        /// </summary>
        private List<JsonObject> ElementsForTrail(JsonObject trialJson)
        {
            List<JsonObject> elements = new List<JsonObject>();
            foreach (JsonValue name in (JsonArray)trialJson["elements"])
            {
                if (TrialElements.TryGetValue(name.AsString, out JsonObject element))
                {
                    elements.Add(element);
                }
            }
            return elements;
        }
    }
}
