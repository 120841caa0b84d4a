/*
 * Moves a target UI object onto an end point, using this object as a marker: this object is placed
 * at the end point plus an offset, and the target then moves to its position and takes its size.
 * The end point is endTarget's position, or, when TargetTask is set with a key, a screen position
 * looked up by that key once the task's trial has started. PrepareForPlay resolves both transforms
 * from paths through the TutorialRoot, and Play runs the lookup and move, optionally after a
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CoreStyle;

namespace CoreTutorial
{
    public class Simple2DMoveToTarget : StyledContainer, IStyledProxy, ITutorialComponent
    {
        [field: SerializeField] public Transform target { get; set; }
        [field: SerializeField] public string targetPath { get; set; }
        [field: SerializeField] public Transform endTarget { get; set; }
        [field: SerializeField] public string endTargetPath { get; set; }
        [field: SerializeField] public string endTargetKey { get; set; }
        [field: SerializeField] public bool TargetTask { get; set; }

        /// <summary>
        /// Holds the end point between the lookup and DoTween; when no lookup succeeds it keeps its
        /// last value, starting at Vector3.zero.
        /// </summary>
        private Vector3 endTargetPos;

        public Vector2 offset;
        
        public float duration = 0.33f;
        public Ease ease = Ease.OutQuad;
        public float delay = 0.0f;
        public AnimationCurve curve;
        bool _isDelaying = false;

        protected TutorialRoot _root;

        public override string GetComponentType()
        {
            return "Simple2DMoveToTarget";
        }

        public void PrepareForPlay(StyledRoot root)
        {
            _root = root as TutorialRoot;
            target = _root?.GetProxyTarget(targetPath);
            endTarget = _root?.GetProxyTarget(endTargetPath);
        }
        
        void SetTargetsAndPlay()
        {
            // Need to wait for trial start
            if (!string.IsNullOrEmpty(endTargetKey) && TargetTask) {
                // Without a root or coordinator this call is skipped and nothing moves.
                _root?.parallelTutorialCoordinator?.EventQueue.WaitUntilTrialStart(SetTargetsFromTaskAndPlay);
            } else {
                // Move from specified target to gameobject's own target
                if (target is null && !TargetTask) {
                    // The enclosing check uses `is null`, which tests only the C# reference,
                    // unlike the `== null` checks elsewhere, so a destroyed but still referenced
                    // target is not looked up again.
                    target = _root?.GetProxyTarget(targetPath);
                }
                DoTween();
            }
        }
        void SetTargetsFromTaskAndPlay()
        {
            // If the provider is missing or has no position for the key, endTargetPos is left
            // unchanged and DoTween still runs.
            var sceneObjectProvider = _root?.parallelTutorialCoordinator?.SceneObjectProvider;
            // Move from specified target to position of object in task scene with key
            
            if (sceneObjectProvider != null && sceneObjectProvider.TryGetScreenPositionWithKey(endTargetKey, out var endTargetPosition)) {
                endTarget = null; // current runtime task so no other game objects to use
                endTargetPos = endTargetPosition;
            }

            DoTween();
        }

        public void Play()
        {
            if (delay > 0)
            {
                StartCoroutine(StartAfterDelay());
            } else {
                SetTargetsAndPlay();
            }
        }

        protected virtual void DoTween()
        {
            if (target == null) return;

            // With TargetTask set, endTarget is ignored and the looked-up position is used.
            if (!TargetTask && endTarget != null) {
                endTargetPos = endTarget.position;
            }

            RectTransform selfTarget = transform as RectTransform;
            RectTransform toTarget = target as RectTransform;

            // Placing this object first and then adding offset to its anchoredPosition applies the
            // offset in this object's parent space; the resulting world position is the goal.
            selfTarget.position = endTargetPos;
            selfTarget.anchoredPosition += offset;

            Vector3 toTargetPos = selfTarget.position;

            if (duration > 0)
            {
                // The target tweens both its world position and its sizeDelta toward this
                // object's, sharing duration and ease.
                DG.Tweening.ShortcutExtensions.DOMove(toTarget, toTargetPos, duration).SetEase(ease);
                DG.Tweening.DOTweenModuleUI.DOSizeDelta(toTarget, selfTarget.sizeDelta, duration).SetEase(ease);
            } else {
                // Without a duration the target is placed directly, here adding offset to the
                // target's own anchoredPosition.
                toTarget.position = endTargetPos;
                toTarget.anchoredPosition += offset;
                toTarget.sizeDelta = selfTarget.sizeDelta;
            }
        }

        protected virtual IEnumerator StartAfterDelay()
        {
            // There is no time check here, so any Play made while a delay is pending is dropped.
            if (_isDelaying) yield break;
            _isDelaying = true;
            yield return new WaitForSeconds(delay);
            _isDelaying = false;

            SetTargetsAndPlay();
        }

        /// <summary>
        /// Preview that places the target at endTarget plus offset and copies this object's size
        /// onto it; this object itself is not moved, and both transforms must be set.
        /// </summary>
        public void EditorUpdate()
        {
            if (target == null ) return;
            if (endTarget == null) return;

            RectTransform selfTarget = transform as RectTransform;
            RectTransform toTarget = target as RectTransform;
            RectTransform fromTarget = endTarget as RectTransform;
            
            toTarget.position = fromTarget.position;
            toTarget.anchoredPosition += offset;

            toTarget.sizeDelta = selfTarget.sizeDelta;
        }

        public void EditorShowTo()
        {

       }

        protected virtual void OnDrawGizmosSelected()
        {
            if (Application.isPlaying) return;
            if (target == null ) return;
            EditorUpdate();
        }
    }
}
