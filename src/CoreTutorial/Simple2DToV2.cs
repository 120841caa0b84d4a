/*
 * Makes a target RectTransform take on this object's anchored position, size delta and local
 * rotation. By default duration is 0, so the target snaps straight there unless a positive
 * duration is set, in which case DOTween eases it. The target is found by targetPath through the
 * TutorialRoot passed to PrepareForPlay, and Play repeats the lookup if it is still missing. A
 * positive delay makes StartTween run a coroutine that waits before applying anything. In edit
 * mode, selecting the object copies the whole layout onto the target as a preview.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using CoreStyle;

namespace CoreTutorial
{
    public class Simple2DToV2 : StyledContainer, IStyledProxy, ITutorialComponent
    {
        public float duration = 0f;
        public Ease ease = Ease.OutQuad;
        public float delay = 0f;
        
        public AnimationCurve curve; // not implemented

        private bool _isDelaying;
        private float _delayEndTime;
        protected TutorialRoot _root;
    
        [field: SerializeField]
        public Transform target { get; set; }
        
        [field: SerializeField]
        public string targetPath { get; set; }
            
        public override string GetComponentType() => "Simple2DToV2";

        public void PrepareForPlay(StyledRoot root)
        {
            // If root is null, target ends up null and later calls return early.
            _root = (TutorialRoot)root;
            target = _root?.GetProxyTarget(targetPath);
        }

        public void Play()
        {
            // This is a lazy lookup for when preparation was skipped or the target did not exist
            // yet.
            if (target == null) target = _root?.GetProxyTarget(targetPath);
            StartTween();
        }

        public void StartTween()
        {
            if (target == null) return;
            if (delay > 0) StartCoroutine(StartAfterDelay());
            else DoTween();
        }

        protected virtual void DoTween()
        {
            if (target == null) return;
            var rt1 = transform as RectTransform; // must use rt for the parent, or the script will fail
            var rt2 = target as RectTransform; // But it doesn't matter for the target

            // When duration is 0 or negative, this falls to the instant assignment below.
            if (duration > 0)
            {
                // Add position to tween
                rt2.DOAnchorPos(rt1.anchoredPosition, duration).SetEase(ease);
                rt2.DOSizeDelta(rt1.sizeDelta, duration).SetEase(ease);
                rt2.DOLocalRotate(rt1.localEulerAngles, duration).SetEase(ease);
            }
            else
            {
                rt2.anchoredPosition = rt1.anchoredPosition;
                rt2.sizeDelta = rt1.sizeDelta;
                rt2.localEulerAngles = rt1.localEulerAngles;
            }
        }
    
        /// <summary>
        /// The _isDelaying and _delayEndTime checks make a call that arrives during a running wait
        /// end at once, so overlapping Play calls give one tween.
        /// </summary>
        protected virtual IEnumerator StartAfterDelay()
        {
            if (_isDelaying && Time.time < _delayEndTime) yield break;
            _isDelaying = true;
            _delayEndTime = Time.time + delay;
            yield return new WaitForSeconds(delay);
            _isDelaying = false;
            DoTween();
        }

        /// <summary>
        /// This copies more than the runtime path does, adding localScale, anchorMin, anchorMax and
        /// pivot.
        /// </summary>
        public void EditorUpdate()
        {
            if (target == null) return;
            var rt1 = transform as RectTransform; // must use rt for the parent, or the script will fail
            var rt2 = target as RectTransform; // But it doesn't matter for the target
            rt2.anchoredPosition = rt1.anchoredPosition;
            rt2.localScale = rt1.localScale;
            rt2.sizeDelta = rt1.sizeDelta;
            rt2.anchorMin = rt1.anchorMin;
            rt2.anchorMax = rt1.anchorMax;
            rt2.pivot = rt1.pivot;
            rt2.localEulerAngles = rt1.localEulerAngles;
        }
        
        // ReSharper disable once UnusedMember.Global - unity reflection
        public void EditorShowTo() { } 

        protected virtual void OnDrawGizmosSelected()
        {
            // This only runs in edit mode, where nothing else moves the target.
            if (Application.isPlaying) return;
            if (target == null) return;
            EditorUpdate();
        }
    }
}
