/*
 * Builds and manages the answer buttons. ApplyConfig removes the previous buttons and picks a
 * layout group from the config. It spawns one labelled button per response and, for the circle
 * layout, places them by anchor on a ring scaled for the screen aspect. When a callback is stored,
 * each button reports its index and moves the feedback mark onto itself. buttonContainer remembers
 * the last group used, so ClearButtons and DisableButtons act on it.
 */
using System;
using System.Collections.Generic;
using Stimuli;
using Stimuli.BKBSentences;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace VoiceTask
{
    public class VoiceTaskResponseViewElements : GeneralTaskResponseViewElements
    {
        [SerializeField] private DirectionTask.DirectionTaskFeedbackItemImageElements feedback;
        [SerializeField] private GameObject buttonPrefab;
        [SerializeField] private Transform verticalLayoutGroup;
        [SerializeField] private Transform horizontalLayoutGroup;
        [SerializeField] private Transform circleLayoutGroup; 
        [SerializeField] private RectTransform feedBackContainer;

        private Transform buttonContainer;
        private Action<int> buttonCallback;

        public void ApplyConfig(VoiceTaskResponseViewConfig config)
        {
            // Runs before buttonContainer is reassigned, so buttons from the previous layout group
            // are destroyed even when the layout changes.
            ClearButtons();
            switch (config.layout)
            {
                case Layout.Vertical:
                    buttonContainer = verticalLayoutGroup;
                    break;
                case Layout.Horizontal:
                    buttonContainer = horizontalLayoutGroup;
                    break;
                // Any layout other than Vertical or Horizontal uses the circle group, but ring
                // placement below runs only for Layout.Circle.
                default:
                    buttonContainer = circleLayoutGroup;
                    break;
            }
            
            // The old button objects were destroyed above, so their references are dropped to keep
            // indices aligned with config.responses.
            spawnedButtons.Clear();
            
            for (var i = 0; i < config.responses.Length; ++i)
            {
                var button = Instantiate(buttonPrefab, buttonContainer);
                button.GetComponentInChildren<Text>().text = config.responses[i];
                spawnedButtons.Add(button);
            }
            
            if (config.layout == Layout.Circle)
            {
                // For example, 4 responses give 90 degrees between buttons; circleRadius is in
                // anchor units, so a circleOffset of 0 gives 0.25 of the container.
                var angleStep = 360f / config.responses.Length;
                var circleRadius = (0.5f + config.circleOffset) / 2;
                // Horizontal offsets are scaled by the inverse aspect so the ring looks round: at
                // 16:9 this is 0.5625.
                var aspectRatio = 1f / Camera.main.aspect;
                var circleHeight = container.GetComponent<RectTransform>().rect.height;
                // This is the arc between neighbours in pixels, divided by the square root of 2,
                // with 0.9 as margin. For example, a radius of 0.25, a height of 1000 and 4
                // buttons give 250 × 0.9 × 1.5708 / 1.4142 ≈ 250 pixels at a sizeOffset of 0.
                var buttonSize = circleRadius * circleHeight * 0.9f * angleStep * Mathf.Deg2Rad / Mathf.Sqrt(2) *
                                 (1 + config.sizeOffset);

                for (var i = 0; i < config.responses.Length; i++)
                {
                    var angle = (config.startRotation + i * angleStep) * Mathf.Deg2Rad;
                    var x = Mathf.Cos(angle) * circleRadius;
                    var y = Mathf.Sin(angle) * circleRadius;

                    // Centred on the middle of the container. For example, at 16:9 with i = 0 and
                    // startRotation 0, x = 0.5 + 0.25 × 0.5625 ≈ 0.64 and y = 0.5.
                    x = 0.5f + x * aspectRatio;
                    y = 0.5f + y;

                    var buttonRect = spawnedButtons[i].GetComponent<RectTransform>();
                    // Equal min and max anchors pin the button to one point, so the zero
                    // anchoredPosition centres it there and sizeDelta is its full pixel size.
                    buttonRect.anchorMin = new Vector2(x, y);
                    buttonRect.anchorMax = new Vector2(x, y);
                    buttonRect.pivot = new Vector2(0.5f, 0.5f);
                    buttonRect.anchoredPosition = Vector2.zero;

                    buttonRect.sizeDelta = new Vector2(buttonSize, buttonSize);

                    // The button is turned by itemRotation and its first child by the opposite
                    // angle, so that child keeps its original orientation.
                    buttonRect.transform.rotation = Quaternion.Euler(0f, 0f, config.itemRotation);
                    buttonRect.transform.GetChild(0).localRotation = Quaternion.Euler(0f, 0f, -config.itemRotation);
                }
            }
            
            if (buttonCallback != null)
            {
                for (var i = 0; i < spawnedButtons.Count; ++i)
                {
                    var buttonIndex = i; // Make a local copy to avoid closure issue
                    // Listeners go onto freshly instantiated buttons, so each button carries one
                    // handler per ApplyConfig call.
                    spawnedButtons[buttonIndex].GetComponent<Button>().onClick.AddListener(() =>
                    {
                        buttonCallback(buttonIndex);
                        SetFeedback((RectTransform)spawnedButtons[buttonIndex].transform);
                    });
                }
            }
        }
        
        /// <summary>
        /// Sizes the feedback square to half the button height and places it at the button, then
        /// offsets it. For example, a 200-pixel button gives a 100 × 100 square shifted by (100,
        /// 100).
        /// </summary>
        private void SetFeedback(RectTransform buttonTransform)
        {
            //resize to half the button size
            var d = buttonTransform.rect.height / 2;
            feedBackContainer.sizeDelta = new Vector2(d, d);
            
            //Set position in middle of the button
            feedBackContainer.transform.position = buttonTransform.transform.position;
            
            //move to the middle of it
            feedBackContainer.anchoredPosition += new Vector2(d, d);
        }


        public void SetCallback(Action<int> callback)
        {
            buttonCallback = callback;
        }

        /// <summary>
        /// The mark is set up before it is activated, so it never appears with a previous trial's
        /// state.
        /// </summary>
        public void ShowFeedback(bool isCorrect, ITestingFeatures.FeedbackTypeEnum feedbackType)
        {
            feedback.ShowFeedback(isCorrect, feedbackType);
            feedback.gameObject.SetActive(true);
        }

        public void HideFeedback()
        {
            feedback.gameObject.SetActive(false);
        }

        public void ClearButtons()
        {
            if (buttonContainer != null)
            {
                foreach (Transform child in buttonContainer)
                {
                    Destroy(child.gameObject);
                }
            }
        }
        
        /// <summary>
        /// Turns off every Button under the current group and hides its first child; spawnedButtons
        /// is not cleared here.
        /// </summary>
        public void DisableButtons()
        {
            if (buttonContainer != null)
            {
                var buttons = buttonContainer.GetComponentsInChildren<Button>();
                foreach (var button in buttons)
                {
                    button.interactable = false;
                    button.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Indices match config.responses and the index passed to the callback.
        /// </summary>
        private List<GameObject> spawnedButtons = new List<GameObject>();
    }
}
