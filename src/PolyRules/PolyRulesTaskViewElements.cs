/*
 * Scene references linking the sub-view elements, info HUD, feedback animator and session timer
 * debug text.
 */
using PolyRulesGoNoGo.Shared;
using CoreSequence;
using CoreSessionTimer;
using DG.Tweening;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PolyRules
{
    public class PolyRulesTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform Container;
        public PolyRulesTaskStimulusViewElements StimulusViewElements;
        public PolyRulesTaskResponseViewElements ResponseViewElements;
        public PolyRulesTaskIntroViewElements IntroViewElements;
        
        public TaskViewInfoHud InfoHud;

        public PolyRulesTaskFeedbackAnimator FeedbackAnimator;
        public SessionTimerDebugText SessionTimerDebugText;

        /// <summary>
        /// Awake is empty, so unlike the sub-view element classes this container is not hidden at
        /// start.
        /// </summary>
        void Awake()
        {
        }
    }
}
