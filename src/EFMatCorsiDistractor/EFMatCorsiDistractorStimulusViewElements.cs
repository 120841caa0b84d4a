/*
 * Adds the stimulus image and the text that shows the accuracy percentage.
 */
using EFMatCongruency;
using TMPro;
using UnityEngine.UI;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorStimulusViewElements : EFMatCongruencyStimulusViewElements
    {
        public Image image;
        public TMP_Text percentText;
    }
}
