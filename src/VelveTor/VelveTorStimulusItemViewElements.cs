/*
 * Scene references for one stimulus: its outline, the label that takes the stimulus text and
 * colour, and feedback images.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using JALVOTIA.Core;

namespace VelveTor
{
    public class VelveTorStimulusItemViewElements : CoreStimulusViewElements
    {
        public Image outline;
        public TMP_Text label;
        public VelveTorFeedbackElements feedbackElements;
    }
}
