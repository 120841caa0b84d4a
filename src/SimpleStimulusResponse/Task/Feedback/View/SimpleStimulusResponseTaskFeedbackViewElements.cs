/*
 * Holds the feedback item that the stimulus view hides once the feedback time has run out.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace SimpleStimulusResponse.Task.Feedback.View
{
    public class SimpleStimulusResponseTaskFeedbackViewElements : MonoBehaviour
    {
        public FeedbackItem feedbackItem;
    }
}
