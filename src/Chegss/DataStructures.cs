/*
 * Serializable shapes for the two JSON inputs that ChegssDatasetSourceAsset reads through
 * JsonUtility. One is the trial list with each trial's stimulus and response choices, the other is
 * the resources list of stimulus files. Field names must match the JSON keys, since JsonUtility
 * maps by name and leaves unmatched fields at their defaults.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Chegss
{
    #region Trial Lists

    [Serializable]
    public class ChegssJson
    {
        public ChegssJsonTrial[] trials;
        public ChegssResponseConfig[] response;
    }

    [Serializable]
    public class ChegssJsonTrial
    {
        public String stimulusId;
        public String responseSetId;
        public String mask;
        public ChegssStimulusConfig stimulus;
        public ChegssResponseConfig response;

    }
    [Serializable]
    public class ChegssJsonResponseList
    {
        public ChegssResponseConfig[] responses;
    }

    [Serializable]
    public class ChegssStimulusConfig
    {
        public String audio;
        public String mask;
        public String maskFile;
    }

    [Serializable]
    public class ChegssResponseConfig
    {
        public ChegssChoiceConfig[] choices;
    }

    [Serializable]
    public class ChegssChoiceConfig
    {
        public String responseSetId;
        public String label;
        public String file;
        public String correct;
        /// <summary>
        /// Not read from JSON. LoadChoices fills this in after parsing.
        /// </summary>
        public Sprite sprite;
        public Sprite graySprite;
    }
    #endregion
    #region Stimuli Lists

    [Serializable]
    public class ChegssJsonStimuliList
    {
        public ChegssStimuliConfig[] resources;
    }


    [Serializable]
    public class ChegssStimuliConfig
    {
        public string id;
        public string set;
        public string type;
        public string stimType;
        public string file;
        /// <summary>
        /// Set from the attached clip's length in seconds, or 0 when no clip matched.
        /// </summary>
        public float duration;
        public string maskFile;
        public AudioClip resourceAudioClip;
        public AudioClip maskAudioClip;
        public string mask;
    }
    #endregion
}
