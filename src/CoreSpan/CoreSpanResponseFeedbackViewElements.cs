/*
 * Scene references for the feedback squares: a correct and an incorrect Image for the left
 * (numbers) and right (letters) sides, plus their containers and an image list. The view switches
 * the four square images' GameObjects on and off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;

namespace CoreSpan
{
    public class CoreSpanResponseFeedbackViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform containerLeft;
        public Transform containerRight;
        public Image feedbackSquareLeftCorrect;
        public Image feedbackSquareLeftIncorrect;
        public Image feedbackSquareRightCorrect;
        public Image feedbackSquareRightIncorrect;
        public List<Image> feedbackImages;

    }
}
