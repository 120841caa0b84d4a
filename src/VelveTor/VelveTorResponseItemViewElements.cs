/*
 * Scene references for one response button: its feedback images and the text that shows the bound
 * keyboard key. The response view fills that text only when key labels are enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;
using JALVOTIA.Core;
using LeanTween = dentedpixel.LeanTween;
using LTDescr = dentedpixel.LTDescr;

namespace VelveTor
{
    public class VelveTorResponseItemViewElements : GeneralTaskResponseViewElements
    {
        public VelveTorFeedbackElements feedbackElements;
        public TMP_Text keyboardButtonText;
    }
}
