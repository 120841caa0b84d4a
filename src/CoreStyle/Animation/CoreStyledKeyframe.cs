/*
 * Moves a target transform to this object's local position, scale and rotation, either at once or
 * as DOTween tweens over duration seconds. StartTween chooses between an immediate call and a
 * coroutine that waits out delay first. The two private fields make a second start during a
 * running delay get dropped.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace CoreStyle.Animation {
    public class CoreStyledKeyframe : StyledContainer {
        public GameObject target;
        public float duration = 0.33f;
        public float delay = 0f;
        public Ease ease = Ease.OutQuad;
        public AnimationCurve curve;

        private bool _isDelaying = false;
        private float _delayEndTime = 0f;

        public void StartTween() {
            // Only a positive delay uses the coroutine; zero or a negative value runs the tween in
            // the same frame.
            if(delay > 0f) {
                StartCoroutine(StartAfterDelay());
            } else {
                DoTween();
            }
        }

        protected virtual void DoTween() {
            // With no target assigned, the component's own transform is the one that is moved.
            Transform t = target != null ? target.transform : this.transform;

            // A duration of zero or less copies the three values at once instead of tweening. Only
            // position and scale use the ease; rotation keeps DOTween's default.
            if(duration > 0f) {
                t.DOLocalMove(base.transform.localPosition, duration).SetEase(ease);
                t.DOScale(base.transform.localScale, duration).SetEase(ease);
                t.DOLocalRotate(base.transform.localEulerAngles, duration);
            }
            else {
                t.localPosition = base.transform.localPosition;
                t.localScale = base.transform.localScale;
                t.localRotation = base.transform.localRotation;
            }
        }

        protected virtual IEnumerator StartAfterDelay() {
            // A call made while an earlier delay has not ended exits without tweening. For
            // example, with delay 1, starts at time 0 and 0.5 produce one tween at time 1.
            if(_isDelaying && Time.time < _delayEndTime) {
                yield break;
            }
            _isDelaying = true;
            _delayEndTime = Time.time + delay;
            yield return new WaitForSeconds(delay);
            _isDelaying = false;
            DoTween();
            yield break;
        }
    }
}
