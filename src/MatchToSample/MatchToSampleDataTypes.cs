/*
 * Serializable data shapes for match-to-sample content. A trial names a stimulus and a response
 * set, a response holds choices, and a stimuli list holds resource records. Choices and stimuli
 * carry both a file name and a slot for the loaded Unity asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MatchToSample
{
    [Serializable]
    public class MatchToSampleJsonTrial
    {
        public string stimulusId;

        public string responseSetId;
        /// <summary>
        /// The stimulus is held as plain strings here, not as resource records.
        /// </summary>
        public List<string> stimulus;
        public MatchToSampleResponseConfig response;
    }
    [Serializable]
    public class MatchToSampleJsonResponseList
    {
        public MatchToSampleResponseConfig[] responses;
    }
    [Serializable]
    public class MatchToSampleResponseConfig
    {
        public MatchToSampleChoiceConfig[] choices;
    }
    [Serializable]
    public class MatchToSampleChoiceConfig
    {
        public string responseSetId; //Response set id
        public string label;
        public string file;
        /// <summary>
        /// Stored as text, not as a bool.
        /// </summary>
        public string correct;
        public Sprite sprite;

    }
    [Serializable]
        public class MatchToSampleJsonStimuliList
    {
        public MatchToSampleStimuliConfig[] resources;
    }
    [Serializable]
    public class MatchToSampleStimuliConfig
    {
        public string id;
        public string set;
        public string type;
        /// <summary>
        /// Kept apart from type; the trial logger writes both to each stimulus record.
        /// </summary>
        public string stimType;
        public string file;
        public float duration;
        public AudioClip audioClip;

    }
}
