/*
 * Scene references for the response view: number and letter input boxes with their containers, the
 * letter/number keyboard, and the feedback square elements handed to the feedback view.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;

namespace CoreSpan
{
    public class CoreSpanResponseViewElements : GeneralTaskResponseViewElements
    {
        public Image numbersContainer;
        public TMP_Text numbersInput;
        public Image lettersContainer;
        public TMP_Text lettersInput;
        public CoreSpanLetterNumberKeyboard keyboard;
        public CoreSpanResponseFeedbackViewElements feedbackSquares;
    }
}
