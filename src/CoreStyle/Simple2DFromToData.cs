/*
 * Snapshots a Simple2DFromTo animation: start and end position and size as 2D vectors, the delay,
 * duration and DOTween ease, and whether it snaps to the start on play.
 */
using UnityEngine;
using DG.Tweening;
using CoreTutorial;

namespace CoreStyle
{
    [System.Serializable]
    public class Simple2DFromToData
    {
        public bool isPartOfPrefab;

        public Vector2 fromPos;
        public Vector2 fromSize;
        public Vector2 toPos;
        public Vector2 toSize;
        public float delay;
        public float duration = 0.33f;
        public Ease ease = Ease.OutQuad;
        public bool snapToFromOnPlay = true;

        /// <summary>
        /// Copies every field from the component. isPartOfPrefab stays false.
        /// </summary>
        public Simple2DFromToData(Simple2DFromTo component)
        {
            fromPos = component.fromPos;
            fromSize = component.fromSize;
            toPos = component.toPos;
            toSize = component.toSize;
            delay = component.delay;
            duration = component.duration;
            ease = component.ease;
            snapToFromOnPlay = component.snapToFromOnPlay;
        }
    }
}
