/*
 * Moves this object onto the position of a target transform that is looked up from a path through
 * the TutorialRoot. Play resolves the target if needed and starts the move, optionally after a
 * delay, tweening localPosition in the parent's space. In the editor, selecting the object snaps
 * it onto the target as a preview.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CoreStyle;

namespace CoreTutorial
{
    public class Simple2DMoveTo : StyledContainer, IStyledProxy, ITutorialComponent
    {
        [field: SerializeField] public Transform target { get; set; }
        [field: SerializeField] public string targetPath { get; set; }
        
        public float duration = 0.33f;
        public Ease ease = Ease.OutQuad;
        public float delay = 0.0f;
        public AnimationCurve curve;
        bool _isDelaying = false;
        float _delayEndTime = 0f;

        protected TutorialRoot _root;

        public override string GetComponentType()
        {
            return "Simple2DMoveTo";
        }

        public void PrepareForPlay(StyledRoot root)
        {
            _root = root as TutorialRoot;
            target = _root?.GetProxyTarget(targetPath);
        }

        public void Play()
        {
            // Retries the lookup when PrepareForPlay found nothing or was never called; with no
            // root the target stays null.
            if (target == null)
            {
                target = _root?.GetProxyTarget(targetPath);
            }
            StartTween();
        }

        public void StartTween()
        {
            // With no target, Play does nothing.
            if (target == null) return;
            if (delay > 0)
            {
                StartCoroutine(StartAfterDelay());
            } else {
                DoTween();
            }
        }

        protected virtual void DoTween()
        {
            if (target == null) return;

            // The target's position is read when the move starts, after any delay, not when Play
            // is called.
            Vector3 worldPos = target.position;
            // DOLocalMove works in the parent's space, so the world point is converted; with no
            // parent, local and world positions coincide.
            Vector3 toLocalPos = WorldToLocalPosition(transform.parent, worldPos);

            if (duration > 0)
            {
                // The tween drives localPosition to the parent-local point; zero or negative
                // duration sets localPosition directly.
                transform.DOLocalMove(toLocalPos, duration).SetEase(ease);
            } else {
                transform.localPosition = toLocalPos;
            }
        }

        protected virtual IEnumerator StartAfterDelay()
        {
            // A second start while one is still pending is dropped.
            if (_isDelaying && Time.time < _delayEndTime) yield break;
            _isDelaying = true;
            _delayEndTime = Time.time + delay;
            yield return new WaitForSeconds(delay);
            _isDelaying = false;
            DoTween();
        }

        private Vector3 WorldToLocalPosition(Transform parent, Vector3 worldPosition)
        {
            if (parent == null) return worldPosition;
            return parent.InverseTransformPoint(worldPosition);
        }

        public void EditorUpdate()
        {
            if (target == null ) return;

            var selfTarget = transform as RectTransform;
            var toTarget = target as RectTransform;
            // Sets the world position directly, with no tween; both transforms must be
            // RectTransforms, or the casts give null.
            selfTarget.position = toTarget.position;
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
