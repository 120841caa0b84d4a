/*
 * Shows two answer shapes, takes a tap or drag-drop choice and sends the chosen index to the
 * sequence's response handle. When the config asks for a swap, it animates the two alt shape
 * containers trading places along an arc and flips isSwapped. isSwapped persists across trials. It
 * decides which answer each slot renders and maps the tapped slot back to the original answer
 * index. Presenting feedback blocks further responses until the next DoPresent.
 */
using System;
using System.Collections;
using CoreSequence;
using TaskPattern;
using UnityEngine;

namespace PolyRules
{
    public class PolyRulesTaskResponseView
        : GeneralTaskResponseView, ITaskTrialFeedback
    {
        protected PolyRulesTaskResponseViewElements _elements
            => Elements as PolyRulesTaskResponseViewElements;
        protected PolyRulesTaskResponseViewConfig _config
            => Config as PolyRulesTaskResponseViewConfig;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            waitingForFeedback = false;

            // The first presentation captures the alt containers' resting positions as the two
            // swap endpoints, and every later swap moves between these same points.
            if (!swapInitialized)
            {
                swapInitialized = true;
                if (_elements.ResponseView1.altShapeContainer != null)
                    swapPos1 = _elements.ResponseView1.altShapeContainer.position;
                if (_elements.ResponseView2.altShapeContainer != null)
                    swapPos2 = _elements.ResponseView2.altShapeContainer.position;
            }
            
            // Each swap toggles isSwapped, so two swap trials in a row bring the answers back to
            // their original sides.
            if (_config.Swap)
                DoSwap();

            // The handle stays null until OnSequenceResponseNeeded supplies one, so input arriving
            // before then is dropped by the `?.` call.
            responseHandle = null;

            ShapeBuildInstructions responseShape1 = _config.ViewItemConfig.Answer1;
            ShapeBuildInstructions responseShape2 = _config.ViewItemConfig.Answer2;
            // When swapped, slot 1's static shape shows answer 2. Its alt shape keeps answer 1
            // inside the alt container, which has moved to the other side.
            RenderShape(_elements.ResponseView1, isSwapped ? responseShape2 : responseShape1, responseShape1);
            RenderShape(_elements.ResponseView2, isSwapped ? responseShape1 : responseShape2, responseShape2);

            // The draggable is turned off unless drag input is allowed.
            if (_config.InputMethod != PolyRulesInputMethod.Drag && _config.InputMethod != PolyRulesInputMethod.Both)
                _elements.DraggableResponder.enabled = false;
            
            return false;
        }

        private void RenderShape(PolyRulesTaskResponseItemView item, ShapeBuildInstructions shape, ShapeBuildInstructions alt)
        {
            // Old children are destroyed before rebuilding, so shapes from earlier trials don't
            // stack.
            item.shape.DestroyChildren();
            item.shape.BuildShape(shape);
            item.shape.gameObject.SetActive(true);

            if (item.altShape)
            {
                item.altShape.DestroyChildren();
                item.altShape.BuildShape(alt);
                item.altShape.gameObject.SetActive(true);
            }
        }

        private void DoSwap()
        {
            // Stopping a swap partway makes the new one start from its own endpoint, not from the
            // interrupted position.
            if (swapAnimation != null)
                _elements.StopCoroutine(swapAnimation);
            
            // forwards takes its value before the flip: going from unswapped to swapped runs
            // forwards, and swapping back runs in reverse.
            bool forwards = !isSwapped;
            isSwapped = !isSwapped;
            
            swapAnimation = _elements.StartCoroutine(SwapRoutine(forwards));
        }

        private IEnumerator SwapRoutine(bool forwards)
        {
            // t advances by frame time and the loop stops short of 1, so the last call sets
            // progress exactly to 1. A SwapDuration of 0 skips the loop entirely.
            for (float t = 0; t < _config.SwapDuration; t += Time.deltaTime)
            {
                SetSwapProgress(t / _config.SwapDuration, forwards);
                yield return null;
            }
            SetSwapProgress(1, forwards);
        }

        private void SetSwapProgress(float progress, bool forwards)
        {
            // Reversing the endpoints lets the same formula carry the containers back when the
            // swap is undone.
            Vector3 pos1 = forwards ? swapPos1 : swapPos2;
            Vector3 pos2 = forwards ? swapPos2 : swapPos1;

            // Slide Position
            float rawProgress = _elements.SwapEaseCurve.Evaluate(progress);
            
            // Vertical Sine Position
            float sineProgress = _config.SwapCurveRadius * Mathf.Abs(pos1.x - pos2.x) * _elements.SwapHeightCurve.Evaluate(rawProgress);
            // The lift is width-scaled, so a radius of 0.5, a gap of 400 and a curve value of 1
            // give 200. Container 1 rises and container 2 drops on a forward swap, and the signs
            // invert on the way back.
            sineProgress *= forwards ? 1 : -1;

            if (_elements.ResponseView1.altShapeContainer != null)
                _elements.ResponseView1.altShapeContainer.position = Vector3.Lerp(pos1, pos2, rawProgress) + (sineProgress * Vector3.up);
            if (_elements.ResponseView2.altShapeContainer != null)
                _elements.ResponseView2.altShapeContainer.position = Vector3.Lerp(pos2, pos1, rawProgress) - (sineProgress * Vector3.up);
        }
        
        
        // --
        // Input Handling
        // --
        
        protected override void AddListeners()
        {
            // Clearing first stops repeated calls from stacking duplicate click handlers.
            RemoveListeners();
            
            if (_config.InputMethod == PolyRulesInputMethod.Tap || _config.InputMethod == PolyRulesInputMethod.Both)
            {
                _elements.ResponseView1.button.onClick.AddListener(() => OnButtonClicked(0));
                _elements.ResponseView2.button.onClick.AddListener(() => OnButtonClicked(1));
            }

            if (_config.InputMethod == PolyRulesInputMethod.Drag || _config.InputMethod == PolyRulesInputMethod.Both)
                _elements.DraggableResponder.InitializeDraggable(OnDraggableDropped);
        }
        
        protected override void RemoveListeners()
        {
            _elements.ResponseView1.button.onClick.RemoveAllListeners();
            _elements.ResponseView2.button.onClick.RemoveAllListeners();
            _elements.DraggableResponder.RemoveListener();
        }

        private void OnDraggableDropped(Vector2 dropPos)
        {
            // The drop point is in the draggable's parent space. It is converted to world space,
            // then into each answer's local space for the rect test. A drop outside both rects
            // does nothing, and ResponseView1 wins if the rects overlap.
            Vector3 worldPos = _elements.DraggableResponder.transform.parent.TransformPoint(dropPos);
            Vector3 localPos1 = _elements.ResponseView1.rectTransform.InverseTransformPoint(worldPos);
            Vector3 localPos2 = _elements.ResponseView2.rectTransform.InverseTransformPoint(worldPos);

            if (_elements.ResponseView1.rectTransform.rect.Contains(localPos1))
                OnButtonClicked(0);
            else if (_elements.ResponseView2.rectTransform.rect.Contains(localPos2))
                OnButtonClicked(1);
        }

        private void OnButtonClicked(int index)
        {
            if (waitingForFeedback) return;
            // The displayed slot is mapped back to the original answer. For example, tapping slot
            // 0 after one swap responds 1.
            if (isSwapped) index = 1 - index;
            responseHandle?.Respond(index);
        }
        
        protected override void RequestAbort(AbortRequest abortRequest)
        {
            responseHandle?.SetAbortRequest(abortRequest);
            // Responding -1 after setting the abort releases the sequence that is waiting on this
            // handle.
            responseHandle?.Respond(-1);
        }

        public virtual void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            TaskEventManager.Instance.TriggerEvent(TaskEvent.ShowTrialFeedback, properties);
            
            // Set when feedback starts, this blocks taps and drops until DoPresent clears it.
            waitingForFeedback = true;
            done(this);
        }


        /// <summary>
        /// The key and content are ignored, and both main answer shapes are shown.
        /// </summary>
        public override void ShowElement(string key, object content = null)
        {
            ShowShapes(true);
        }
        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            // The `as` cast leaves the handle null for non-int handles, and responses are then
            // dropped.
            this.responseHandle = responseHandle as ISequenceResponseHandle<int>;
        }
        public override void HideElement(string key)
        {
            ShowShapes(false);
        }

        private void ShowShapes(bool show)
        {
            if (_elements.ResponseView1.shape != null)
                _elements.ResponseView1.shape.gameObject.SetActive(show);
            
            if (_elements.ResponseView2.shape != null)
                _elements.ResponseView2.shape.gameObject.SetActive(show);
        }

        
        public override void HandleSequenceEvent(ISequenceEvent e)
        {
            Debug.Log("sequence event: " + e.Id);
        }
        

        private bool waitingForFeedback;
        private bool swapInitialized;
        private Coroutine swapAnimation;
        /// <summary>
        /// isSwapped persists across trials and records which side each answer currently sits on.
        /// </summary>
        private bool isSwapped;
        private Vector3 swapPos1;
        private Vector3 swapPos2;

        private ISequenceResponseHandle<int> responseHandle;
    }
}
