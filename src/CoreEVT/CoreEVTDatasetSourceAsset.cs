/*
 * Defines JsonUtility-serializable shapes for the trial, stimulus and response-choice JSON, and a
 * ScriptableObject that loads them. Initialize must run before any getter. It fills the image and
 * audio arrays from EVTLibrary using the asset's own name, then parses stimuli and attaches audio
 * clips by file name. Next it parses response sets and attaches sprites by file name. Finally it
 * parses trials and checks that each one names a known stimulus. The getters look up by id,
 * yielding null when the id is unknown, or by trial index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CoreEVT
{
    [Serializable]
    public class CoreEVTJson
    {
        public CoreEVTJsonTrial[] trials;
    }

    [Serializable]
    public class CoreEVTJsonTrial
    {
        public string stimulusId;
        public string responseSetId;
    }

    [Serializable]
    public class CoreEVTJsonResponseList
    {
        public CoreEVTResponseConfig[] responses;
    }

    [Serializable]
    public class CoreEVTResponseConfig
    {
        public string id;
        public string file;
        public Sprite sprite;
        public CoreEVTChoiceConfig[] choices;
    }

    [Serializable]
    public class CoreEVTChoiceConfig
    {
        public string id;
        public string label;
        public string file;
        public Sprite sprite;
    }

    [Serializable]
    public class CoreEVTJsonStimuliList
    {
        public CoreEVTStimuliConfig[] resources;
    }

    [Serializable]
    public class CoreEVTStimuliConfig
    {
        public string id;
        public string set;
        public string type;
        // This is the value of the response of the stimulus, i.e, for happiness1 stim, the correct response is "happiness"
        public string stimType;
        public string file;
        /// <summary>
        /// Filled at load from the matched clip's length in seconds, or 0 when no clip matched.
        /// </summary>
        public float audioDuration;
        public AudioClip audioClip;
    }

    [CreateAssetMenu(fileName = "DatasetSourceAsset", menuName = "Assessment Assets/NewMuri/Core EVT/Dataset Source Asset", order = 2)]
    public class CoreEVTDatasetSourceAsset : ScriptableObject
    {
        [SerializeField] private TextAsset trialListJson;

        [SerializeField] private TextAsset resourcesJson;

        [SerializeField] private TextAsset responseChoicesJson;

        /// <summary>
        /// Only as many slots are filled as this serialized array holds; LoadModuleResources
        /// overwrites them one by one from the library.
        /// </summary>
        [SerializeField] private Sprite[] images;
        [SerializeField] private AudioClip[] wavFiles;
        
        private Dictionary<string, CoreEVTChoiceConfig[]> choicesById;
        private Dictionary<string, CoreEVTStimuliConfig> stimsById;

        private List<CoreEVTJsonTrial> trials;

        public int NumTrials => trials.Count;

        public void Initialize()
        {
            LoadModuleResources();
            LoadResources();
            LoadChoices();
            LoadTrials();
            ValidateDifficulties();
        }

        private void LoadModuleResources()
        {
            // The library arrays have 100 slots in file-name order. Slot i here receives the i-th
            // file, so an array longer than 100 throws, and slots past the file count receive
            // null.
            var evtSprites = EVTLibrary.Instance.GetEVTStimuliSprites(this.name);
            var evtWavs = EVTLibrary.Instance.GetEVTStimuliAudio(this.name);
            for (var i = 0; i < images.Length; i++)
            {
                images[i] = evtSprites[i];
            }

            for (var i = 0; i < wavFiles.Length; i++)
            {
                wavFiles[i] = evtWavs[i];
            }
        }

        private void LoadResources()
        {
            var stimsList = JsonUtility.FromJson<CoreEVTJsonStimuliList>(resourcesJson.text);
            stimsById = new Dictionary<string, CoreEVTStimuliConfig>();
            foreach (var stimuli in stimsList.resources)
            {
                // Clip names are file names with their extension, as LoadWAV sets them, so a
                // stimulus's file must include the extension (for example "a1.wav" matches, "a1"
                // does not).
                var audioClip = Array.Find(wavFiles, clip => clip.name == stimuli.file);
                if (audioClip == null)
                {
                    // A missing clip is only logged; the stimulus is still stored, with a null
                    // clip and duration 0.
                    Debug.LogError("audioClip of name " + stimuli.file + " not found");
                }

                stimuli.audioClip = audioClip;
                stimuli.audioDuration = audioClip == null ? 0 : audioClip.length;
                // Dictionary.Add throws ArgumentException on a repeated stimulus id.
                stimsById.Add(stimuli.id, stimuli);
            }
        }

        private void LoadChoices()
        {
            var responseChoicesList = JsonUtility.FromJson<CoreEVTJsonResponseList>(responseChoicesJson.text);
            choicesById = new Dictionary<string, CoreEVTChoiceConfig[]>();

            foreach (var response in responseChoicesList.responses)
            {
                foreach (var choice in response.choices)
                {
                    // Matches against sprite names, which LoadSprite sets to the file name with
                    // its extension.
                    var sprite = Array.Find(images, img => img.name == choice.file);
                    if (sprite == null)
                    {
                        Debug.LogError("sprite of name " + choice.file + " not found");
                    }

                    // The sprite is set on the choice object inside the same array stored below,
                    // so GetChoices returns choices that already carry sprites.
                    choice.sprite = sprite;
                }

                // Keyed by response-set id; a repeated id throws.
                choicesById.Add(response.id, response.choices);
            }
        }

        private void LoadTrials()
        {
            var dsTrialList = JsonUtility.FromJson<CoreEVTJson>(trialListJson.text);
            // Trials keep their JSON order, which is the order GetTrialByIndex uses.
            trials = new List<CoreEVTJsonTrial>(dsTrialList.trials);
            for (var i = 0; i < trials.Count; ++i)
            {
                // Every trial must name a loaded stimulus; the first unknown id aborts Initialize
                // with ArgumentException.
                if (!stimsById.TryGetValue(trials[i].stimulusId, out var stim))
                {
                    throw new ArgumentException("Cannot find resources for stimulus id " + trials[i].stimulusId);
                }
            }
        }

        private void ValidateDifficulties()
        {
        }

        public CoreEVTChoiceConfig[] GetChoices(string id)
        {
            // GetValueOrDefault returns null for an unknown id; a null id throws
            // ArgumentNullException.
            return choicesById.GetValueOrDefault(id);
        }

        public CoreEVTStimuliConfig GetStimuli(string id)
        {
            return stimsById.GetValueOrDefault(id);
        }


        public CoreEVTJsonTrial GetTrialByIndex(int index)
        {
            // The index must lie in [0, NumTrials); anything else throws
            // ArgumentOutOfRangeException.
            return trials[index];
        }

        public CoreEVTJsonTrial GetNextShuffledTrialAtDifficulty(int difficulty)
        {
            return null;
        }
    }
}
