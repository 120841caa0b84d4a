/*
 * Draws the flanker row, made of a centre target and two distractors on each side, each an item
 * view built once over its scene elements. PreparePresent creates the item views, applies the
 * size, spreads the distractors apart on the first run and fills the jitter bag. DoPresent then
 * sets every sprite from the config, shows all five images and, when jitter is on, moves the whole
 * row to a position drawn from the bag. Show and hide events keyed "stim" or "Stim" toggle the
 * row, and DoDismiss hides the images.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RALNOFEN.DataStructures.Generic;
using EFMat;
using EFMatCongruency;
using KAUI;
using LeafShared;
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerStimulusView : EFMatCongruencyStimulusView
    {
        #region Internal
        private Action<ITaskTrialFeedback> _trialFeedbackDone;
        private List<EFMatFlankerStimulusItemView> _distractorSubviews;
        private EFMatFlankerStimulusItemView _targetSubview;

        protected EFMatFlankerStimulusViewElements _elements =>
            Elements as EFMatFlankerStimulusViewElements;

        private EFMatFlankerStimulusViewConfig _config =>
            Config as EFMatFlankerStimulusViewConfig;

        /// <summary>
        /// Holds pairs of (vertical, horizontal) grid steps, which are later scaled by
        /// jitterAmount.
        /// </summary>
        DepletableBag<(int, int)> jitterBag = new DepletableBag<(int, int)>();

        #endregion
        #region EFMatCongruencyStimulusView
        protected override void PreparePresent()
        {
            CreateSubviews();
            ChangeStimSize();

            // Separation is added to the current positions, so it is applied only once per view
            // instance; running it again would push the distractors further out.
            if (_separationStart) {
                ChangeStimSeparation();
                _separationStart = false;
            }

            // Jitter bag
            for (int i = (int)-_config.jitterVerticalBound; i <= _config.jitterVerticalBound; ++i)
                for (int j = (int)-_config.jitterHorizontalBound; j <= _config.jitterHorizontalBound; ++j)
                    jitterBag.Add((i, j));
            // With both bounds at 1, the loops above add the nine pairs from (-1,-1) to (1,1). A
            // fractional bound such as 1.5 is truncated on the low end and the loop still stops at
            // 1.
            jitterBag.AutoRefill = true;
        }
        #endregion

        // Essentially static... do it on init instead to reduce overhead
        private void CreateSubviews()
        {
            // The item views are built on the first call and reused on later presentations.
            if (_distractorSubviews != null)
                return;

            _distractorSubviews = new List<EFMatFlankerStimulusItemView>();

            // The order A1, A2, B1, B2 matters, because DoPresent pairs distractorConfigs[i] with
            // the i-th item view.
            _distractorSubviews.Add(CreateSubview(_elements.distractorA1));
            _distractorSubviews.Add(CreateSubview(_elements.distractorA2));

            _distractorSubviews.Add(CreateSubview(_elements.distractorB1));
            _distractorSubviews.Add(CreateSubview(_elements.distractorB2));

            _targetSubview = CreateSubview(_elements.target);
        }

        private EFMatFlankerStimulusItemView CreateSubview(EFMatFlankerStimulusItemViewElements elements)
        {
            var view = new EFMatFlankerStimulusItemView();

            view.SetElements(elements);

            return view;
        }

        #region EFMatCongruencyStimulusView
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);

            ShowSubviews(true);

            PresentSubview(_targetSubview, SubviewConfig(_config.stimulusSet, _config.targetConfg));

            for (var i = 0; i < _config.distractorConfigs.Count; ++i) {

                PresentSubview(_distractorSubviews[i], SubviewConfig(_config.stimulusSet, _config.distractorConfigs[i]));
            }

            if(_config.usingJitter)
            {
                // The tuple is (vertical, horizontal), so Item2 goes to x and Item1 to y; with
                // jitterAmount 0.4, the pair (1, -1) places the row at (-0.4, 0.4, 0).
                var jitterPos = jitterBag.PopNext();

                _elements.jitterObject.localPosition = new Vector3(jitterPos.Item2, jitterPos.Item1, 0);
                _elements.jitterObject.localPosition *= ((float)_config.jitterAmount);
            }

            return false; // presentation is done because we're hiding and showing stimulus subviews directly without coroutines
        }

        private EFMatFlankerStimulusItemViewConfig SubviewConfig(EFMatCongruencyStimulusSet stimulusSet, EFMatCongruencyItemConfig itemConfig)
        {
            return new EFMatFlankerStimulusItemViewConfig() {
                sprite = StimulusSprite(stimulusSet, itemConfig)
            };
        }

        Sprite StimulusSprite(EFMatCongruencyStimulusSet stimulusSet, EFMatCongruencyItemConfig itemConfig)
        {
            // The image is chosen by the item's useImagesA flag and imagesIndex and read as a
            // sprite item.
            var imageDTD = stimulusSet.GetImage(itemConfig.useImagesA, itemConfig.imagesIndex) as EFMatCongruencyStimulusSetItemSprite;
            return imageDTD.sprite;
        }

        private void PresentSubview(EFMatFlankerStimulusItemView subview, EFMatFlankerStimulusItemViewConfig itemConfig)
        {
            subview.SetConfig(itemConfig);
            subview.Present();
        }

        /// <summary>
        /// Waits at least timeInSeconds of game time, checking once per frame, and then calls
        /// callback; because the loop is a do-while, a time of zero still waits one frame.
        /// </summary>
        public IEnumerator TimedCoroutine(float timeInSeconds, Action callback)
        {
            float endTime = Time.time + timeInSeconds;
            do {
                yield return null;
            } while (Time.time < endTime);

            callback();
        }

        private void DismissStims()
        {
            Debug.Log("[EFMatFlankerStimulusView] DismissStims\n");
            ShowSubviews(false);
        }

        protected override bool DoDismiss()
        {
            // Stops coroutines that were started on the elements component before the images are
            // hidden.
            _elements.StopAllCoroutines();
            DismissStims();
            return false; // dismissing is done synchronously
        }
        #endregion

        protected void ShowSubviews(bool show)
        {
            // Needs CreateSubviews to have run through PreparePresent, since the list and the
            // target view are built there.
            foreach (var view in _distractorSubviews) {
                view.Show(show);
            }

            _targetSubview.Show(show);
        }

        private void ChangeStimSize()
        {
            // Applies a uniform scale on all three axes; a stimSize of 1.0 keeps the authored
            // size.
            Vector3 size = new Vector3((float)_config.stimSize, (float)_config.stimSize, (float)_config.stimSize);

            _elements.distractorA1.transform.localScale = size;
            _elements.distractorA2.transform.localScale = size;

            _elements.target.transform.localScale = size;

            _elements.distractorB1.transform.localScale = size;
            _elements.distractorB2.transform.localScale = size;
        }

        private bool _separationStart = true;

        private void ChangeStimSeparation()
        {
            // With a stimSeparation of 0.17, A1 moves -0.34, A2 -0.17, B1 +0.17 and B2 +0.34 on x,
            // which keeps the row symmetric around the target.
            Vector3 aPos = new Vector3(-(float)_config.stimSeparation, 0,0);
            Vector3 bPos = new Vector3((float)_config.stimSeparation, 0, 0);

            _elements.distractorA1.transform.localPosition += aPos*2;
            _elements.distractorA2.transform.localPosition += aPos;

            _elements.distractorB1.transform.localPosition += bPos;
            _elements.distractorB2.transform.localPosition += bPos*2;

            _separationStart = false;
        }

        #region ITaskSequenceEventHandler
        public override void ShowElement(string key, object content = null)
        {
            // Both spellings of the key are accepted.
            if (key == "stim" || key == "Stim") {
                _elements.container.gameObject.SetActive(true);
                ShowSubviews(true);
            }
        }

        public override void HideElement(string key)
        {
            if (key == "stim" || key == "Stim") {
                _elements.container.gameObject.SetActive(false);
                ShowSubviews(false);
            }
        }
        #endregion
    }
}
