/*
 * Carries one trial's feedback state: correctness, timeout, and the timing settings to use.
 */
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace NewDmccStroop {
    public class DmccStroopFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public bool isCorrect;
        public bool isTimeout;
        public DmccStroopTimingConfig timingConfig;
    }
}
