/*
 * References for one ball's scene object: its RectTransform, image and label. The callback field
 * is never invoked by this component.
 */
using System;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Mot
{
    public class MotStimulusBallViewElements : MonoBehaviour, ITaskViewElements
    {
        public RectTransform rectTransform;
        public Image ballImage;
        public TMP_Text ballText;
        
        public Action FixedUpdateCallback;
    }
}
