/*
 * Scripts the rule-switch tutorial screen by reacting to named events from a keyframe sequence.
 * WillRunSequence registers the view as the sequence's event delegate. Each SequenceEvent then
 * repaints the stimulus and response images and passes the node back through the stored callback
 * once it is handled. Shapes and colors come from index 0 of the A and B sets of the stimulus set
 * in the view elements.
 */
using System;
using System.Linq;
using System.Timers;
using DG.Tweening;
using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using Typewriter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// View for displaying the RuleSwitch tutorial with hard coded text, stimuli, and cues.
    /// Inherits from EFMatTutorialView and implements the ITKeyframeSequenceEventDelegate protocol 
    /// (for handling the cues and timings).
    /// </summary>
    public class EFMatRuleSwitchTutorialView : EFMatTutorialView, ITKeyframeSequenceEventDelegate
    {
        
        
        private float _darkenAmount = 0.65f;
        private EFMatRuleSwitchTutorialViewElements _elements
        {
            get { return this.Elements as EFMatRuleSwitchTutorialViewElements; }
        }

        private TKeyframeSequenceEventNode _eventNode;
        /// <summary>
        /// Hold the event being handled so that SequenceEventDone, which may run after a delay, can
        /// report that node back.
        /// </summary>
        private Action<TKeyframeSequenceEventNode> _eventHandled;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            return false;
        }
        
        public override void WillRunSequence(TKeyframeSequence sequence) 
        {
            
            sequence.sequenceEventDelegate = this;
        }

        public void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled)
        {
            _eventNode = node;
            _eventHandled = eventHandled;
            
            // A press darkens one response image; after 0.25 seconds SequenceEventDone restores
            // both images and completes the event.
            if ("press-left" == node.eventName)
            {
                ImageColor(_elements.responseViewElements.responseA.image, ColorA(), true);
                RunAfterDelay(0.25f, SequenceEventDone);
            }
            else if ("press-right" == node.eventName)
            {
                ImageColor(_elements.responseViewElements.responseB.image, ColorB(), true);
                RunAfterDelay(0.25f, SequenceEventDone);
            }
            else if ("stims-1" == node.eventName)
            {
                // Both stims events draw the same circle in color A and differ only in the label
                // text, "Shape" or "Color". SetResponses then puts a color-A square on response A
                // and a color-B circle on response B.
                _elements.stimulusViewElements.stimViewElements.image.sprite = Circle();
                _elements.stimulusViewElements.stimViewElements.image.color = ColorA();
                _elements.stimulusViewElements.stimViewElements.label.color = Color.white;
                _elements.stimulusViewElements.stimViewElements.label.text = "Shape";
                SetResponses();
                SequenceEventDone();
            }
            else if ("stims-2" == node.eventName)
            {
                _elements.stimulusViewElements.stimViewElements.image.sprite = Circle();
                _elements.stimulusViewElements.stimViewElements.image.color = ColorA();
                _elements.stimulusViewElements.stimViewElements.label.color = Color.white;
                _elements.stimulusViewElements.stimViewElements.label.text = "Color";
                SetResponses();
                SequenceEventDone();
            }
            else if ("highlight-target" == node.eventName)
            {
                _elements.stimulusViewElements.stimViewElements.label.color = Color.green;
                SequenceEventDone();
            }
            else
            {
                // Unknown event names are completed at once, so every event handed to this view is
                // reported back.
                SequenceEventDone();
            }
        }

        private void SetResponses()
        {
            _elements.responseViewElements.responseA.image.sprite = Square();
            _elements.responseViewElements.responseA.image.color = ColorA();
            _elements.responseViewElements.responseB.image.sprite = Circle();
            _elements.responseViewElements.responseB.image.color = ColorB();
        }

        private Sprite Circle()
        {
            // Passing true takes the A shape set, used here as the circle, and false takes the B
            // set, used as the square.
            return Shape(true);
        }
        
        private Sprite Square()
        {
            return Shape(false);
        }

        private Sprite Shape(bool isA)
        {
            return (_elements.stimulusSet.GetShape(isA, 0) as EFMatCongruencyStimulusSetItemSprite).sprite;
        }

        private Color ColorA()
        {
            return (_elements.stimulusSet.GetColor(true, 0) as IEFMatCongruencyStimulusSetItemColor).color;
        }
        
        private Color ColorB()
        {
            return (_elements.stimulusSet.GetColor(false, 0) as IEFMatCongruencyStimulusSetItemColor).color;
        }

        public void ImageColor(Image image, Color baseColor, bool selected)
        {
            Color color = baseColor;
            // Selecting darkens each RGB channel by 0.65, so 0.9 becomes 0.25; the three-argument
            // Color constructor sets alpha to 1.
            Color setColor = selected ? new Color(color.r - _darkenAmount, color.g - _darkenAmount, color.b - _darkenAmount) : color;
            image.color = setColor;
        }

        private void SequenceEventDone()
        {
            // Both response images get their plain colors back before the sequence is told the
            // event is done.
            ImageColor(_elements.responseViewElements.responseA.image, ColorA(), false);
            ImageColor(_elements.responseViewElements.responseB.image, ColorB(), false);
            _eventHandled?.Invoke(_eventNode);
        }
    }
}
