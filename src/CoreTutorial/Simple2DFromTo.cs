/*
 * Tweens a RectTransform's anchored position and size from a From keyframe to a To keyframe when
 * played. Capture, CopyFromTo, CopyToFrom and ShowKeyframe edit and preview those keyframes, with
 * keyframeType choosing which one Capture and ShowKeyframe use. The animated object is the target
 * field, or this transform when that is unset.
 */
using UnityEngine;
using DG.Tweening;
using CoreStyle;
using UnityEngine.UI;

namespace CoreTutorial
{
    public class Simple2DFromTo : StyledContainer, ITutorialComponent
    {
        [Header("From")]
        public Vector2 fromPos;
        public Vector2 fromSize;

        [Header("To")] 
        public Vector2 toPos;
        public Vector2 toSize;

        public enum Simple2DFtKeyframeType {
            From,
            To
        }
        public float duration = 0.33f;
        public Ease ease = Ease.OutQuad;
        [Header("Transition")] public float delay = 0.0f;
        [Header(" ")] public bool snapToFromOnPlay = true;

        [HideInInspector] public Transform target;
        [HideInInspector] public Simple2DFtKeyframeType keyframeType = Simple2DFtKeyframeType.To;
        
        /// <summary>
        /// Virtual, so a subclass can change which transform is animated and shown.
        /// </summary>
        public virtual Transform Target() {
            return (target != null) ? target : transform;
        }

        public override string GetComponentType()
        {
            return "Simple2DFromTo";
        }

        public void Play()
        {
            ApplyKeyframe();
        }

        public void ApplyKeyframe()
        {
            // The target must be a RectTransform; otherwise the cast gives null and the next
            // property access throws.
            var targetRect = Target() as RectTransform;
            // When this is off, the tween starts from wherever the rect already is.
            if (snapToFromOnPlay) {
                targetRect.anchoredPosition = fromPos;
                targetRect.sizeDelta = fromSize;
            }

            // Both tweens share delay, duration and ease, so position and size arrive together.
            DG.Tweening.DOTweenModuleUI.DOAnchorPos(targetRect, toPos, duration).SetDelay(delay).SetEase(ease);
            DG.Tweening.DOTweenModuleUI.DOSizeDelta(targetRect, toSize, duration).SetDelay(delay).SetEase(ease);
        }

        public void Capture()
        {
            var targetRect = Target() as RectTransform;
            if (keyframeType == Simple2DFtKeyframeType.From)
            {
                fromPos = targetRect.anchoredPosition;
                // Stores the rect's actual size, which equals the sizeDelta later written back
                // only when the anchors' min and max coincide.
                fromSize = targetRect.rect.size;
            }
            else
            {
                toPos = targetRect.anchoredPosition;
                toSize = targetRect.rect.size;
            }
        }

        public void CopyFromTo()
        {
            toPos = fromPos;
            toSize = fromSize;
        }

        public void CopyToFrom()
        {
            fromPos = toPos;
            fromSize = toSize;
        }

        public virtual void ShowKeyframe() {
            ShowTargetKeyframe(Target());
        }

        protected void ShowTargetKeyframe(Transform useTarget) {
            var targetRect = useTarget as RectTransform;
            if (keyframeType == Simple2DFtKeyframeType.From)
            {
                targetRect.anchoredPosition = fromPos;
                targetRect.sizeDelta = fromSize;
            }
            else
            {
                targetRect.anchoredPosition = toPos;
                targetRect.sizeDelta = toSize;
            }
        }   
    }
}
