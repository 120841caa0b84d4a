/*
 * Drives the flanker tutorial animation by registering itself as the keyframe sequence's event
 * delegate. It reacts to named events by darkening a response button, loading the stimulus images
 * or tinting the target green. Every event ends in SequenceEventDone, which resets both buttons
 * and tells the sequence that the node is handled, either at once or after a short delay for
 * button presses.
 */
using System;
using EFMat;
using EFMatCongruency;
using KAUI;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFlanker
{
    public class EFMatFlankerTutorialView : EFMatTutorialView, ITKeyframeSequenceEventDelegate
    {
        #region Parameters
        private EFMatFlankerTutorialViewElements _elements =>
            Elements as EFMatFlankerTutorialViewElements;

        #endregion

        #region Internal
        private float _darkenAmount = 0.65f;
        private TKeyframeSequenceEventNode _eventNode;
        private Action<TKeyframeSequenceEventNode> _eventHandled;
        #endregion

        #region EFMatTutorialView
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);

            return false; // lets parent know no animations are playing
        }

        public override void WillRunSequence(TKeyframeSequence sequence)
        {
            sequence.sequenceEventDelegate = this;
        }

        public void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled)
        {
            // Only one node is held, so a new event replaces the stored node and callback.
            _eventNode = node;
            _eventHandled = eventHandled;

            if (node.eventName == "press-left") {
                // The delay is scheduled first, but the button is darkened right after, so the
                // pressed look shows for about 0.25 seconds before SequenceEventDone clears it.
                RunAfterDelay(0.25f, SequenceEventDone); // allow the selection to show for a beat

                ButtonColor(_elements.responseViewElements.responseA.button, true);
            }
            else if (node.eventName == "press-right") {
                RunAfterDelay(0.25f, SequenceEventDone);

                ButtonColor(_elements.responseViewElements.responseB.button, true);
            }
            else if (node.eventName == "stims-1") {
                // Takes image 0 from each set: the flag-true image goes to the outer-left and
                // inner-right positions, and the other goes to the inner-left, target and
                // outer-right positions.
                var dD = _elements.stimulusSet.GetImage(false, 0) as EFMatCongruencyStimulusSetItemSprite;
                var dT = _elements.stimulusSet.GetImage(true, 0) as EFMatCongruencyStimulusSetItemSprite;

                SetImage(_elements.stimulusViewElements.distractorA1, dT.sprite);
                SetImage(_elements.stimulusViewElements.distractorA2, dD.sprite);

                SetImage(_elements.stimulusViewElements.target, dD.sprite);

                SetImage(_elements.stimulusViewElements.distractorB1, dT.sprite);
                SetImage(_elements.stimulusViewElements.distractorB2, dD.sprite);

                // Clears any green tint left by an earlier highlight-target event.
                _elements.stimulusViewElements.target.image.color = Color.white;

                SequenceEventDone();
            }
            else if (node.eventName == "highlight-target") {
                _elements.stimulusViewElements.target.image.color = Color.green;

                SequenceEventDone();
            }
            else {
                // Unknown events are acknowledged at once so the sequence keeps moving.
                SequenceEventDone();
            }
        }

        public void ButtonColor(Button button, bool selected)
        {
            Color initColor = Color.white;

            // Uses the same darkening as the response view; the default gives a 0.35 grey.
            Color selectedColor = selected
                ? new Color(initColor.r - _darkenAmount, initColor.g - _darkenAmount, initColor.b - _darkenAmount)
                : initColor;

            button.image.color = selectedColor;
        }

        private void SetImage(EFMatFlankerStimulusItemViewElements imageElements, Sprite sprite)
        {
            imageElements.container.gameObject.SetActive(true);

            imageElements.image.sprite = sprite;
        }

        private void SequenceEventDone()
        {
            ButtonColor(_elements.responseViewElements.responseA.button, false);
            ButtonColor(_elements.responseViewElements.responseB.button, false);

            _eventHandled?.Invoke(_eventNode);
        }
        #endregion
    }
}
