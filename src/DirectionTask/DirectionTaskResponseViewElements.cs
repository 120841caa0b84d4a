/*
 * Owns the response view's four buttons, its swipe handle and its feedback image group, and
 * switches them on and off by mode. Each button reports a fixed index that the view casts to
 * StimulusDirection, while the swipe handle reports its drop position. Listener setup and removal
 * are keyed by InputMode.
 */
using System;
using _Tasks._EFMat.Remote._Pathfinder._PathfinderTask.TaskRunner.View;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace DirectionTask
{
    public class DirectionTaskResponseViewElements : GeneralTaskResponseViewElements
    {
        /// <summary>
        /// UpDown uses the up and down buttons, and LeftRight uses the left and right ones.
        /// </summary>
        [SerializeField] private DirectionTaskResponseItemImageElements upResponse;
        [SerializeField] private DirectionTaskResponseItemImageElements downResponse;
        [SerializeField] private DirectionTaskResponseItemImageElements leftResponse;
        [SerializeField] private DirectionTaskResponseItemImageElements rightResponse;
        
        [field: SerializeField] public DirectionTaskResponseItemDragElements DragResponse { get; private set; }
        
        [SerializeField] private DirectionTaskFeedbackItemImageElements feedbackElements;

        void Awake() { }


        /// <summary>
        /// Calls RemoveListeners first, which clears the buttons only when inputMode is Tap. The
        /// indices are fixed: up 0, right 1, down 2, left 3. Any DirectionMode other than UpDown
        /// wires the left and right buttons.
        /// </summary>
        public void InitializeButtons(Action<int> callback, Input.InputMode inputMode, Input.DirectionMode directionMode)
        {
            RemoveListeners(inputMode);

            if (directionMode == Input.DirectionMode.UpDown)
            {
                upResponse.Button.onClick.AddListener(() => callback(0));
                downResponse.Button.onClick.AddListener(() => callback(2));
            }
            else
            {
                leftResponse.Button.onClick.AddListener(() => callback(3));
                rightResponse.Button.onClick.AddListener(() => callback(1));
            }
        }

        /// <summary>
        /// Tap clears all four buttons whatever the DirectionMode; any other input mode clears only
        /// the draggable's listener.
        /// </summary>
        public void RemoveListeners(Input.InputMode inputMode)
        {
            if (inputMode == Input.InputMode.Tap)
            {
                upResponse.Button.onClick.RemoveAllListeners();
                downResponse.Button.onClick.RemoveAllListeners();
                leftResponse.Button.onClick.RemoveAllListeners();
                rightResponse.Button.onClick.RemoveAllListeners();
            }
            else
            {
                DragResponse.Draggable.RemoveListener();
            }
        }

        /// <summary>
        /// Switches both the Canvas and the GameObject of each button. A DirectionMode that is
        /// neither UpDown nor LeftRight switches all four buttons and the drag handle too.
        /// </summary>
        public void SetButtons(bool isEnabled, Input.DirectionMode directionMode)
        {
            if (directionMode == Input.DirectionMode.UpDown)
            {
                upResponse.Canvas.enabled = isEnabled;
                downResponse.Canvas.enabled = isEnabled;
                upResponse.gameObject.SetActive(isEnabled);
                downResponse.gameObject.SetActive(isEnabled);
            }
            else if (directionMode == Input.DirectionMode.LeftRight)
            {
                leftResponse.Canvas.enabled = isEnabled;
                rightResponse.Canvas.enabled = isEnabled;
                leftResponse.gameObject.SetActive(isEnabled);
                rightResponse.gameObject.SetActive(isEnabled);
            }
            else
            {
                leftResponse.Canvas.enabled=isEnabled;
                rightResponse.Canvas.enabled=isEnabled;
                
                leftResponse.gameObject.SetActive(isEnabled);
                rightResponse.gameObject.SetActive(isEnabled);
                
                upResponse.Canvas.enabled=isEnabled;
                downResponse.Canvas.enabled=isEnabled;
                
                upResponse.gameObject.SetActive(isEnabled);
                downResponse.gameObject.SetActive(isEnabled);
                
                DragResponse.gameObject.SetActive(isEnabled);
            }
                
        }

        public void InitializeDraggable(Action<Vector2> dragCallback)
        {
            DragResponse.Draggable.InitializeDraggable(dragCallback);
        }

        /// <summary>
        /// The canvas, the Draggable component and the GameObject are switched together.
        /// </summary>
        public void SetDraggable(bool enable)
        {
            DragResponse.Canvas.enabled = enable;
            DragResponse.Draggable.enabled = enable;
            DragResponse.gameObject.SetActive(enable);
        }
        
        public void ShowFeedback(bool isCorrect, Stimuli.ITestingFeatures.FeedbackTypeEnum feedbackType)
        {
            feedbackElements.ShowFeedback(isCorrect, feedbackType);
            feedbackElements.gameObject.SetActive(true);
        }

        /// <summary>
        /// Only the group is hidden; the chosen image stays active inside it until the next
        /// ShowFeedback resets all four.
        /// </summary>
        public void HideFeedback()
        {
            feedbackElements.gameObject.SetActive(false);
        }

    }
}
