/*
 * Scene references for one stimulus: the image panel the view resizes, its counter text, and the
 * current audio clip.
 */
using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace MatchToSample {
    public class MatchToSampleStimulusItemViewElements : CoreStimulusViewElements {
        public Image image;
        public AudioClip audioClip;
        public RectTransform imagePanel;
        public TMP_Text imageText;
        public double duration;
    }
}
