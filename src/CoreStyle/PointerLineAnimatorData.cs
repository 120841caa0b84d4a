/*
 * Snapshots a PointerLineAnimator's settings: pointer color, line and arrow sizes, rotation, start
 * and target offsets, and tween timing as duration, delay, DOTween ease and an animation curve.
 */
using UnityEngine;
using DG.Tweening;
using CoreStyle;
using CoreTutorial;

namespace CoreStyle
{
    public class PointerLineAnimatorData
    {
        public bool isPartOfPrefab;

        public Color pointerColor = new Color(1f, 1f, 1f, 1f);
        public float initialSize;
        public float targetSize;
        public float rotation;
        public float lineWidth;
        public float arrowHeight;
        public float arrowWidth;
        public Vector3 startPositionTargetOffset;
        public Vector3 targetOffset;
        public float duration = 0.33f;
        public float delay;
        public Ease ease = Ease.OutQuad;
        public AnimationCurve curve;

        /// <summary>
        /// Copies each field from the component and overwrites the defaults. isPartOfPrefab stays
        /// false. curve refers to the same AnimationCurve object as the component's.
        /// </summary>
        public PointerLineAnimatorData(PointerLineAnimator component)
        {
            initialSize = component.initialSize;
            targetSize = component.targetSize;
            rotation = component.rotation;
            lineWidth = component.lineWidth;
            arrowHeight = component.arrowHeight;
            arrowWidth = component.arrowWidth;
            pointerColor = component.pointerColor;
            startPositionTargetOffset = component.startPositionTargetOffset;
            targetOffset = component.targetOffset;
            duration = component.duration;
            delay = component.delay;
            ease = component.ease;
            curve = component.curve;
        }
    }
}
