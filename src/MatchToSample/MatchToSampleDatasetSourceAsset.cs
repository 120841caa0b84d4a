using System;
using System.Collections.Generic;
using System.Linq;
using KDictionary;
using UnityEngine;

namespace MatchToSample {
    /// <summary>
    /// The trials of one dataset: a trial list JSON ({"trials": [...]}), a resources JSON naming
    /// each stimulus by id and file, and the audio clips and images those files name.
    /// </summary>
    [CreateAssetMenu(fileName = "DatasetSourceAsset", menuName = "Assessment Assets/NewMuri/Match To Sample/Dataset Source Asset", order = 2)]
    public class MatchToSampleDatasetSourceAsset : ScriptableObject {
        [SerializeField] TextAsset trialListJson;
        [SerializeField] TextAsset resourcesJson;
        [SerializeField] AudioClip[] wavFiles;
        [SerializeField] Sprite[] images;

        Dictionary<string, MatchToSampleStimuliConfig> stimsById;
        List<MatchToSampleJsonTrial> trials;

        public int NumTrials => trials.Count;

        public void Initialize() {
            LoadResources();
            LoadTrials();
        }

        /// <summary>
        /// Each stimulus gets the clip whose name is its file (with extension); its duration is
        /// the clip's length unless the JSON gives one.
        /// </summary>
        private void LoadResources() {
            MatchToSampleJsonStimuliList stimuliList = JsonUtility.FromJson<MatchToSampleJsonStimuliList>(resourcesJson.text);
            stimsById = new Dictionary<string, MatchToSampleStimuliConfig>();
            foreach (MatchToSampleStimuliConfig stimuli in stimuliList.resources) {
                AudioClip audioClip = wavFiles == null ? null : Array.Find(wavFiles, e => e != null && e.name == stimuli.file);
                if (audioClip == null) {
                    Debug.LogError($"audioClip of name {stimuli.file} not found");
                }
                stimuli.audioClip = audioClip;
                if (stimuli.duration <= 0 && audioClip != null) {
                    stimuli.duration = audioClip.length;
                }
                stimsById.Add(stimuli.id, stimuli);
            }
        }

        private void LoadTrials() {
            MatchToSampleJson matchToSample = JsonUtility.FromJson<MatchToSampleJson>(trialListJson.text);
            trials = new List<MatchToSampleJsonTrial>(matchToSample.trials);
            foreach (MatchToSampleJsonTrial trial in trials) {
                foreach (MatchToSampleChoiceConfig choice in trial.response.choices) {
                    choice.sprite = images == null ? null : Array.Find(images, e => e != null && e.name == choice.file);
                    if (choice.sprite == null && !string.IsNullOrEmpty(choice.file)) {
                        Debug.LogError($"sprite of name {choice.file} not found");
                    }
                }
            }
        }

        /// <summary>
        /// The trial at index as a dataset item; null past the end of the list or when one of its
        /// stimuli is not in the resources list.
        /// </summary>
        public MatchToSampleDatasetItem GetItem(int index) {
            if (index >= trials.Count) {
                return null;
            }
            MatchToSampleJsonTrial trial = trials[index];
            MatchToSampleStimuliConfig[] stimulus = trial.stimulus.Select(GetStimuli).ToArray();
            if (stimulus.Any(x => x == null)) {
                Debug.LogError($"Trial {index}: a stimulus is missing from the resources list");
                return null;
            }
            MatchToSampleChoiceConfig correct = trial.response.choices.FirstOrDefault(IsCorrect);
            return new MatchToSampleDatasetItem {
                stimulus = stimulus,
                choices = trial.response.choices,
                correctResponse = correct == null ? "" : correct.responseSetId
            };
        }

        /// <summary>A choice is the correct one when its "correct" reads true, yes or 1.</summary>
        private static bool IsCorrect(MatchToSampleChoiceConfig choice) {
            string value = (choice.correct ?? "").Trim().ToLowerInvariant();
            return value == "true" || value == "yes" || value == "1";
        }

        public MatchToSampleStimuliConfig GetStimuli(string id) {
            return stimsById.GetValueOrDefault(id, null);
        }
    }

    [Serializable]
    public class MatchToSampleJson {
        public MatchToSampleJsonTrial[] trials;
    }

    [CreateAssetMenu(fileName = "DatasetSourceCollectionAsset", menuName = "Assessment Assets/NewMuri/Match To Sample/Dataset Source Collection Asset", order = 1)]
    public class MatchToSampleDatasetSourceCollectionAsset : ScriptableObject {
        [Serializable]
        public class KeyedDatasetSourceAssets : KDictionary<string, MatchToSampleDatasetSourceAsset> { }

        [Split(30, 70)]
        public KeyedDatasetSourceAssets datasetSourceAssets;

        public MatchToSampleDatasetSourceAsset GetAsset(string key) {
            return datasetSourceAssets[key];
        }
    }
}
