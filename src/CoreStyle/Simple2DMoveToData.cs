/*
 * Snapshots the timing of a Simple2DMoveTo tween: delay, duration, DOTween ease and curve. The
 * constructor copies them and leaves isPartOfPrefab false.
 */
using UnityEngine;
using DG.Tweening;
using CoreTutorial;

namespace CoreStyle
{
    [System.Serializable]
    public class Simple2DMoveToData
    {
        public bool isPartOfPrefab;

        public float delay;
        public float duration = 0.33f;
        public Ease ease = Ease.OutQuad;
        public AnimationCurve curve;

        public Simple2DMoveToData(Simple2DMoveTo component)
        {
            delay = component.delay;
            duration = component.duration;
            ease = component.ease;
            curve = component.curve;
        }
    }
}
