/*
 * Holds two feedback images, x and check. Response and stimulus item elements each hold one of
 * these.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using JALVOTIA.Core;
using TMPro;
using UnityEngine.UI;
using LeanTween = dentedpixel.LeanTween;
using LTDescr = dentedpixel.LTDescr;

namespace VelveTor
{
    public class VelveTorFeedbackElements : CoreStimulusViewElements
    {
        public Image x;
        public Image check;
    }
}
