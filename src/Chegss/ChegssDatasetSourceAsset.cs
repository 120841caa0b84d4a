/*
 * Loads one dataset of stimuli into memory. Initialize first gathers sprites and audio clips from
 * the downloaded library folders of the parent assets and of this asset. It then parses the
 * resources JSON into stimulus configs keyed by id, attaches sprites to each trial's response
 * choices and keeps the trial list. The order matters, because LoadResources and LoadChoices find
 * files by name in the arrays that LoadModuleResources fills. After that, trials and choices are
 * read by index, and stimuli and clips by id.
 */
using JALVOTIA.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using TaskPattern;
using UnityEngine;

namespace Chegss
{
    [CreateAssetMenu(fileName = "DatasetSourceAsset", menuName = "Assessment Assets/NewMuri/Chegss/Dataset Source Asset", order = 2)]
    public class ChegssDatasetSourceAsset : ScriptableObject
    {
        [SerializeField] TextAsset trialListJson;
        [SerializeField] TextAsset resourcesJson;
        /// <summary>
        /// Both arrays are replaced by LoadModuleResources, so values assigned in the inspector do
        /// not survive Initialize.
        /// </summary>
        [SerializeField] AudioClip[] wavFiles;
        [SerializeField] Sprite[] images;
        [SerializeField] ChegssDatasetSourceAsset[] parentAssets;

        /// <summary>
        /// Holds one choice array per trial in trial-list order, so its index lines up with
        /// GetTrialByIndex.
        /// </summary>
        List<ChegssChoiceConfig[]> choicesById;
        Dictionary<string, ChegssStimuliConfig> stimsById;
        List<ChegssJsonTrial> trials;
        public int NumTrials { get { return trials.Count; } }

        public void Initialize()
        {
            LoadModuleResources();
            LoadImages();
            LoadResources();
            LoadChoices();
            LoadTrials();
        }

        private void LoadImages()
        {

        }

        /// <summary>
        /// Parent folders are read before this asset's own folder, and later lookups use
        /// Array.Find, so the first file with a given name wins. Null slots are dropped because the
        /// library returns fixed-size arrays padded with nulls.
        /// </summary>
        private void LoadModuleResources()
        {
            Debug.Log("Chegss Dataset Source Asset: " + this.name);
            List<Sprite> filteredSprites = new List<Sprite>();
            List<AudioClip> filteredWavs = new List<AudioClip>();
            if (parentAssets != null)
            {
                foreach (var parentAsset in parentAssets)
                {
                    Sprite[] imgs = ChegssLibrary.Instance.GetChegssStimuliSprites(parentAsset.name);
                    imgs = imgs.Where(c => c != null).ToArray();
                    filteredSprites.AddRange(imgs);
                    
                    AudioClip[] auds = ChegssLibrary.Instance.GetChegssStimuliAudio(parentAsset.name);
                    auds = auds.Where(c => c != null).ToArray();
                    filteredWavs.AddRange(auds);
                }
            }
            if(ChegssLibrary.Instance.PathExists(this.name))
            {
                Sprite[] imgs = ChegssLibrary.Instance.GetChegssStimuliSprites(this.name);
                imgs = imgs.Where(c => c != null).ToArray();
                filteredSprites.AddRange(imgs);

                AudioClip[] auds = ChegssLibrary.Instance.GetChegssStimuliAudio(this.name);
                auds = auds.Where(c => c != null).ToArray();
                filteredWavs.AddRange(auds);
            }
            images = new Sprite[filteredSprites.Count];
            wavFiles = new AudioClip[filteredWavs.Count];
            for(int i = 0; i<images.Length;i++) {
                images[i] = filteredSprites[i];
            }
            for (int i = 0; i < wavFiles.Length; i++)
            {
                wavFiles[i] = filteredWavs[i];
            }
        }

        private void LoadResources()
        {
            ChegssJsonStimuliList stimuliList = JsonUtility.FromJson<ChegssJsonStimuliList>(resourcesJson.text);
            stimsById = new Dictionary<string, ChegssStimuliConfig>();
            for (int i = 0; i < stimuliList.resources.Length; i++)
            {
                ChegssStimuliConfig stimuli = stimuliList.resources[i];
                stimuli.type = stimuliList.resources[i].type;
                stimuli.stimType = stimuliList.resources[i].stimType;
                stimuli.file = stimuliList.resources[i].file;
                // Matches on the clip name, which LoadWAV sets to the file name with its
                // extension, so the JSON file value must include the extension too.
                AudioClip audioClip = Array.Find(wavFiles, e => e.name == stimuli.file);
                if (audioClip == null)
                {
                    Debug.LogError($"audioClip of name {stimuli.file} not found");
                }
                stimuli.resourceAudioClip = audioClip;
                stimuli.duration = audioClip == null ? 0 : audioClip.length;
                // Dictionary.Add throws on a repeated id, so resource ids must be unique.
                stimsById.Add(stimuli.id, stimuli);
            }
        }

        private void LoadChoices()
        {
            // Each FromJson call builds new objects, so the sprites set here exist only on the
            // arrays in choicesById. They are not on the trials that LoadTrials parses separately.
            ChegssJson chegssTask = JsonUtility.FromJson<ChegssJson>(trialListJson.text);
            choicesById = new List<ChegssChoiceConfig[]>();
            foreach(var trial in chegssTask.trials)
            {
                choicesById.Add(trial.response.choices);
                foreach (var choice in trial.response.choices)
                {
                    Sprite sprite = Array.Find(images, e => e.name == choice.file);
                    // Example: cat.jpg gives cat_BW.jpg. A name without .jpg comes back unchanged,
                    // so the gray lookup then finds the colour sprite itself.
                    string graySpriteFileName = choice.file.Replace(".jpg", "_BW.jpg");
                    if (sprite == null)
                    {
                        Debug.LogError($"sprite of name {choice.file} not found");
                    }
                    Sprite graySprite = Array.Find(images, e => e.name == graySpriteFileName);
                    if (graySprite == null)
                    {
                        Debug.LogError($"gray sprite of name {graySpriteFileName} not found");
                    }
                    choice.sprite = sprite;
                    choice.graySprite = graySprite;
                }
            }
        }

        private void LoadTrials()
        {
            ChegssJson chegssTask = JsonUtility.FromJson<ChegssJson>(trialListJson.text);
            trials = new List<ChegssJsonTrial>(chegssTask.trials);
        }

        /// <summary>
        /// An out-of-range index logs a warning and returns null instead of throwing.
        /// </summary>
        public ChegssChoiceConfig[] GetChoices(int index)
        {
            if(index >= 0 && index < choicesById.Count)
            {
                return choicesById.ElementAt(index);
            }
            Debug.LogWarning(string.Format("Index {0} is out of bounds for choicesById.", index));
            return null;
        }

        public ChegssStimuliConfig GetStimuli(string id)
        {
            // An unknown id returns null without logging.
            return stimsById.GetValueOrDefault(id, null);
        }

        public ChegssJsonTrial GetTrialByIndex(int index)
        {
            // Null marks an index at or past the end. A negative index reaches the list indexer,
            // which throws.
            if (index >= trials.Count)
            {
                return null;
            }
            else
            {
                return trials[index];
            }
        }

        /// <summary>
        /// Looks up by stimulus id, not file name. The returned clip can still be null if
        /// LoadResources found no match.
        /// </summary>
        public AudioClip GetAudioClip(string s)
        {
            ChegssStimuliConfig compareAudioClip;
            if (stimsById.TryGetValue(s, out compareAudioClip))
            {
                return compareAudioClip.resourceAudioClip;
            }
            else
            {
                Debug.LogError("audioClip " + s + " does not exist in stimsById dictionary.");
                return null;
            }
        }

    }
}
