using System;
using System.Collections.Generic;
using System.Linq;
using KDictionary;
using UnityEngine;

namespace CoreGilt {
    /// <summary>Shapes read with JsonUtility; field names match the JSON keys.</summary>
    [Serializable]
    public class CoreGiltJson {
        public CoreGiltJsonTrial[] trials;
    }

    [Serializable]
    public class CoreGiltJsonTrial {
        public string stimulusId;
        public string responseSetId;
    }

    [Serializable]
    public class CoreGiltJsonResponseList {
        public CoreGiltResponseConfig[] responses;
    }

    /// <summary>A set of answer choices, named by id in the trial list.</summary>
    [Serializable]
    public class CoreGiltResponseConfig {
        public string id;
        public CoreGiltChoiceConfig[] choices;
    }

    /// <summary>One answer button: the id sent as the response (and its key name), and its label.</summary>
    [Serializable]
    public class CoreGiltChoiceConfig {
        public string id;
        public string label;
    }

    [Serializable]
    public class CoreGiltJsonStimuliList {
        public CoreGiltStimuliConfig[] resources;
    }

    /// <summary>
    /// One fragmented letter: the letter it shows (the correct answer), the share of its outline
    /// left out in percent, the difficulty level it stands at, and its picture.
    /// </summary>
    [Serializable]
    public class CoreGiltStimuliConfig {
        public string id;
        public string set;
        public string letter;
        public float fragmentation;
        public int difficulty;
        public string file;
        [NonSerialized] public Sprite sprite;
    }

    /// <summary>
    /// One letter set: the trial list (a stimulus and a choice set each), the stimuli, the choice
    /// sets, and the pictures the stimuli name by file.
    /// </summary>
    [CreateAssetMenu(fileName = "DatasetSourceAsset", menuName = "Assessment Assets/NewMuri/Core Gilt/Dataset Source Asset", order = 2)]
    public class CoreGiltDatasetSourceAsset : ScriptableObject {
        [SerializeField] private TextAsset trialListJson;
        [SerializeField] private TextAsset resourcesJson;
        [SerializeField] private TextAsset responseChoicesJson;
        [SerializeField] private Sprite[] images;

        private Dictionary<string, CoreGiltChoiceConfig[]> choicesById;
        private Dictionary<string, CoreGiltStimuliConfig> stimsById;
        private List<CoreGiltJsonTrial> trials;
        private readonly Dictionary<int, Queue<CoreGiltJsonTrial>> shuffledByDifficulty = new Dictionary<int, Queue<CoreGiltJsonTrial>>();

        /// <summary>Only valid after Initialize.</summary>
        public int NumTrials => trials.Count;

        /// <summary>Stimuli first, so the trials can be checked against them.</summary>
        public void Initialize() {
            LoadResources();
            LoadChoices();
            LoadTrials();
        }

        private void LoadResources() {
            CoreGiltJsonStimuliList stimsList = JsonUtility.FromJson<CoreGiltJsonStimuliList>(resourcesJson.text);
            stimsById = new Dictionary<string, CoreGiltStimuliConfig>();
            foreach (CoreGiltStimuliConfig stimuli in stimsList.resources) {
                stimuli.sprite = images == null ? null : Array.Find(images, image => image != null && image.name == stimuli.file);
                if (stimuli.sprite == null) {
                    Debug.LogError("sprite of name " + stimuli.file + " not found");
                }
                // A duplicate stimulus id throws.
                stimsById.Add(stimuli.id, stimuli);
            }
        }

        private void LoadChoices() {
            CoreGiltJsonResponseList responseList = JsonUtility.FromJson<CoreGiltJsonResponseList>(responseChoicesJson.text);
            choicesById = responseList.responses.ToDictionary(x => x.id, x => x.choices);
        }

        /// <summary>Every trial must name a known stimulus.</summary>
        private void LoadTrials() {
            trials = new List<CoreGiltJsonTrial>(JsonUtility.FromJson<CoreGiltJson>(trialListJson.text).trials);
            foreach (CoreGiltJsonTrial trial in trials) {
                if (!stimsById.ContainsKey(trial.stimulusId)) {
                    throw new ArgumentException("Cannot find resources for stimulus id " + trial.stimulusId);
                }
            }
            shuffledByDifficulty.Clear();
        }

        /// <summary>Null for an unknown id.</summary>
        public CoreGiltChoiceConfig[] GetChoices(string id) => choicesById.GetValueOrDefault(id);

        public CoreGiltStimuliConfig GetStimuli(string id) => stimsById.GetValueOrDefault(id);

        /// <summary>Null past the end of the list.</summary>
        public CoreGiltJsonTrial GetTrialByIndex(int index) => index >= 0 && index < trials.Count ? trials[index] : null;

        /// <summary>
        /// The trials of one difficulty come in a shuffled order, each once, before any repeats;
        /// null when no trial stands at that difficulty.
        /// </summary>
        public CoreGiltJsonTrial GetNextShuffledTrialAtDifficulty(int difficulty) {
            if (!shuffledByDifficulty.TryGetValue(difficulty, out Queue<CoreGiltJsonTrial> queue) || queue.Count == 0) {
                List<CoreGiltJsonTrial> atDifficulty = trials.Where(x => stimsById[x.stimulusId].difficulty == difficulty)
                    .OrderBy(x => UnityEngine.Random.value).ToList();
                if (atDifficulty.Count == 0) {
                    return null;
                }
                queue = new Queue<CoreGiltJsonTrial>(atDifficulty);
                shuffledByDifficulty[difficulty] = queue;
            }
            return queue.Dequeue();
        }
    }

    /// <summary>Inspector-edited map from dataset key to letter set.</summary>
    [CreateAssetMenu(fileName = "DatasetSourceCollectionAsset", menuName = "Assessment Assets/NewMuri/Core Gilt/Dataset Source Collection Asset", order = 1)]
    public class CoreGiltDatasetSourceCollectionAsset : ScriptableObject {
        [Serializable]
        public class KeyedDatasetSourceAssets : KDictionary<string, CoreGiltDatasetSourceAsset> {
        }

        [Split(30, 70)]
        public KeyedDatasetSourceAssets datasetSourceAssets;

        public CoreGiltDatasetSourceAsset GetAsset(string key) {
            return datasetSourceAssets[key];
        }
    }
}
