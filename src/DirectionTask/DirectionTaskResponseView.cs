/*
 * Collects one direction response per trial, either from tapped buttons or from a swipe of a
 * draggable, then shows correct or incorrect feedback. DoPresent waits out the inter-trial
 * interval in a coroutine hosted on the elements object. After the wait it stamps
 * TimeOfPresentation, clears the previous answer and enables the inputs that InputMode selects. A
 * tap or an accepted drop stores InputDirection and hands control back through the base class,
 * while SetTimedOut marks the other outcome. PresentTrialFeedback disables input, shows the
 * verdict and calls the done callback one second later.
 */
using System;
using System.Collections;
using _Tasks._EFMat.Remote._Pathfinder._PathfinderTask.TaskRunner.View;
using _Tasks._EFMat.Shared.GTP;
using TaskPattern;
using UnityEngine;
using UnityEngine.Assertions;

namespace DirectionTask
{
    public class DirectionTaskResponseView : GeneralTaskResponseView, ITaskTrialFeedback
    {
        /// <summary>
        /// Stays None until a tap or an accepted swipe sets it; a timeout resets it to None.
        /// </summary>
        public DirectionTaskDataset.Input.StimulusDirection InputDirection { get; protected set; }
        public bool TimedOut { get; private set; }
        /// <summary>
        /// Epoch time at which the inputs were enabled after the interval, not the time DoPresent
        /// was called.
        /// </summary>
        public double TimeOfPresentation { get; private set; }

        /// <summary>
        /// Held between PresentTrialFeedback and FeedbackDone, and cleared before it is invoked, so
        /// it fires once.
        /// </summary>
        Action<ITaskTrialFeedback> _feedbackDone;

        DirectionTaskResponseViewElements _elements => Elements as DirectionTaskResponseViewElements;
        DirectionTaskResponseViewConfig _config => Config as DirectionTaskResponseViewConfig;

        public DirectionTaskResponseView(DirectionTaskResponseViewConfig config) =>
            Config = config;

        /// <summary>
        /// The view is not a MonoBehaviour, so the coroutine runs on the elements component and
        /// stops if that object is disabled.
        /// </summary>
        protected override bool DoPresent()
        {
            _elements.StartCoroutine(WaitForInterStimulusInterval());
            return false;
        }

        void ResetResponseValues()
        {
            InputDirection = DirectionTaskDataset.Input.StimulusDirection.None;
            TimedOut = false;
        }

        /// <summary>
        /// Tap shows the buttons for the current DirectionMode and hides the draggable; any other
        /// input mode does the reverse.
        /// </summary>
        void ApplyConfig()
        {
            if (_config.InputMode == Input.InputMode.Tap)
            {
                _elements.SetButtons(true, _config.DirectionMode);
                _elements.SetDraggable(false);
            }
            else
            {
                _elements.SetDraggable(true);
                _elements.SetButtons(false, _config.DirectionMode);
            }
        }

        /// <summary>
        /// Only Swipe wires the draggable; every other InputMode wires the buttons.
        /// </summary>
        protected override void AddListeners()
        {
            if (_config.InputMode == Input.InputMode.Swipe)
                _elements.InitializeDraggable(DropCallback);
            else
                _elements.InitializeButtons(TappedButton, _config.InputMode, _config.DirectionMode);
        }

        protected override void RemoveListeners()
        {
            _elements.RemoveListeners(_config.InputMode);
        }

        /// <summary>
        /// The buttons are hidden before the base call so a second tap cannot be taken. The index
        /// is cast straight to StimulusDirection; for example, the Up button sends 0.
        /// </summary>
        protected override void TappedButton(int index)
        {
            _elements.SetButtons(false, _config.DirectionMode);
            AddInputDirection((DirectionTaskDataset.Input.StimulusDirection)index);
            base.TappedButton(index);
        }

        void AddInputDirection(DirectionTaskDataset.Input.StimulusDirection direction)
        {
            InputDirection = direction;
            TimedOut = false;
        }

        /// <summary>
        /// Drops closer to home than MinDistanceForResponse are ignored, and the draggable stays
        /// active. With the defaults, a drop at offset (250, 50) lies 255 units away, past 200. In
        /// UpDown mode its dot product with up is only about 0.196, below 0.4, so it yields None
        /// and is ignored too.
        /// </summary>
        void DropCallback(Vector2 position)
        {

            float distanceFromHome = Vector2.Distance((Vector2)_elements.DragResponse.Draggable.GetHomeLocation(), position);
            if (distanceFromHome < _elements.DragResponse.MinDistanceForResponse)
                return;

            DirectionTaskDataset.Input.StimulusDirection directionFromSwipe = GetSwipeDirection(position);
            
            bool isResponse = directionFromSwipe != DirectionTaskDataset.Input.StimulusDirection.None;
           
            if (isResponse)
            {
                // Disabling the draggable first keeps a further drop from producing a second
                // response.
                _elements.SetDraggable(false);
                AddInputDirection(directionFromSwipe);
                ResponseDone();
            }
        }
        
        /// <summary>
        /// Compares the unit drop vector with the axis unit vectors. Each dot product is the cosine
        /// of the angle to that axis. With threshold 0.4, a drop offset (100, 100) from home normalizes to
        /// (0.707, 0.707): dotUp is 0.707, so in UpDown mode it counts as Up. A zero vector
        /// normalizes to zero, so every dot is 0.
        /// </summary>
        DirectionTaskDataset.Input.StimulusDirection GetSwipeDirection(Vector2 position)
        {
            Vector2 normalizedPosition = (position - (Vector2)_elements.DragResponse.Draggable.GetHomeLocation()).normalized;

            if (_config.DirectionMode == Input.DirectionMode.UpDown)
            {
                float dotUp = Vector2.Dot(Vector2.up, normalizedPosition);
                float dotDown = Vector2.Dot(Vector2.down, normalizedPosition);

                // Up is tested before Down, so with a threshold of 0 a purely sideways swipe
                // scores 0 on both axes and counts as Up.
                if (dotUp >= _elements.DragResponse.SwipeDirectionDotProductThreshold)
                    return DirectionTaskDataset.Input.StimulusDirection.Up;
                if (dotDown >= _elements.DragResponse.SwipeDirectionDotProductThreshold)
                    return DirectionTaskDataset.Input.StimulusDirection.Down;
            }
            else if (_config.DirectionMode == Input.DirectionMode.LeftRight)
            {
                float dotRight = Vector2.Dot(Vector2.right, normalizedPosition);
                float dotLeft = Vector2.Dot(Vector2.left, normalizedPosition);

                if (dotRight >= _elements.DragResponse.SwipeDirectionDotProductThreshold)
                    return DirectionTaskDataset.Input.StimulusDirection.Right;
                if (dotLeft >= _elements.DragResponse.SwipeDirectionDotProductThreshold)
                    return DirectionTaskDataset.Input.StimulusDirection.Left;
            }

            // A DirectionMode other than UpDown or LeftRight tests no axis, so the result is None.
            return DirectionTaskDataset.Input.StimulusDirection.None;
        }

        /// <summary>
        /// Disables whichever input is active, schedules FeedbackDone one second later, then shows
        /// the result. The scheduled call hides the feedback and invokes done.
        /// </summary>
        public virtual void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;

            DirectionTaskFeedbackProperties feedbackProperties = properties.CastToConcreteType<DirectionTaskFeedbackProperties>();

            if(_config.InputMode == Input.InputMode.Tap)
                _elements.SetButtons(false, _config.DirectionMode);
            else
                _elements.SetDraggable(false);
            
            RunAfterDelay(1f, FeedbackDone);
            
            ShowResult(feedbackProperties.ObstacleResult);
        }
        
        void ShowResult(DirectionTaskObstacleResult result)
        {
            Debug.Log(string.Format("[DirectionTaskTaskStimulusView] ShowResult - correct: {0}\n", result.IsCorrect));
            Debug.Log(string.Format("[DirectionTaskTaskStimulusView] ShowResult - timed out: {0}\n", result.TimedOut));
            
            // A timed-out trial is displayed as incorrect even when the result's IsCorrect is
            // true.
            bool isCorrect = result.IsCorrect && !result.TimedOut;
            
            // Each polarity is shown only if the testing features enable it; with positive
            // feedback off, a correct answer shows nothing.
            bool showPositiveFeedback = isCorrect && _config.AssessmentInfo.TestingFeatures.GetDisplayFeedbackPositive();
            bool showNegativeFeedback = !isCorrect && _config.AssessmentInfo.TestingFeatures.GetDisplayFeedbackNegative();
            
            if (showPositiveFeedback || showNegativeFeedback)
                _elements.ShowFeedback(isCorrect,_config.AssessmentInfo.TestingFeatures.GetFeedbackType());
        }

        void FeedbackDone()
        {
            _elements.HideFeedback();
            
            Action<ITaskTrialFeedback> done = _feedbackDone;
            _feedbackDone = null;
            done?.Invoke(this);
        }

        /// <summary>
        /// Clears any stored direction so a timed-out trial never reports a direction.
        /// </summary>
        public void SetTimedOut()
        {
            TimedOut = true;
            InputDirection = DirectionTaskDataset.Input.StimulusDirection.None;
        }

        IEnumerator WaitForInterStimulusInterval()
        {
            const double SecsPerMs = 0.001;
            // Converts the interval from milliseconds to seconds; for example, 500 ms becomes 0.5
            // s.
            double? isiSecs = (_config.TimingConfig.TrialsIntervalMs?.GetInterTrialTime()) * SecsPerMs;

            yield return new WaitForSeconds((float)isiSecs.Value);

            // Values are reset after the wait and before the inputs are enabled, so the previous
            // trial's answer cannot carry over.
            TimeOfPresentation = RALNOFEN.Utility.Epoch.Time;
            ResetResponseValues();
            _elements.container.gameObject.SetActive(true);
            ApplyConfig();
        }
    }
}
