/*
 * Holds the stimulus view's TextMeshPro text element and a stimulus set reference, on top of the
 * core stimulus view elements.
 */
using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using NewMuri;
using TMPro;

namespace MNRead
{
    public class MNReadNewStimulusViewElements : CoreStimulusViewElements
    {
        public TextMeshProUGUI stimText;
        public MNReadStimulusSet stimulus;
    }
} // MNRead namespace
