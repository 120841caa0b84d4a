/*
 * Moves an obstacle toward negative z on each unpaused frame at moveSpeed times a bump multiplier.
 * Once its unpaused lifetime passes the limit given to Setup, it removes itself from the tutorial
 * object source and is destroyed. Bump plays a curve-driven speed change, with an optional scale
 * change, that also halts while paused.
 */
using System;
using System.Collections;
using CoreTutorial;
using UnityEngine;

namespace GoNoGoGamified
{
    public class Obstacle : MonoBehaviour
    {
        [SerializeField] private float bumpDuration = 1;
        [SerializeField] private AnimationCurve bumpSpeedCurve, bumpScaleCurve;
        private float bumpSpeedMultiplier = 1;
        public int Lane { get; private set; }
        public int Width { get; set; }
        private float moveSpeed, timeAlive, maxTimeAlive;
        private GeneralTutorialSceneObjectSource tutSceneObjectProvider;
        
        private Func<bool> isPaused;

        /// <summary>
        /// Call right after instantiation, before the first Update. pauseFunc may be null, which
        /// means the obstacle never pauses.
        /// </summary>
        public void Setup(int lane, int width, float moveSpeed, float timeBeforeDestroy, Func<bool> pauseFunc, GeneralTutorialSceneObjectSource tutSceneObjectProvider)
        {
            Lane = lane;
            Width = width;
            maxTimeAlive = timeBeforeDestroy;
            this.moveSpeed = moveSpeed;
            this.isPaused = pauseFunc;
            this.tutSceneObjectProvider = tutSceneObjectProvider;
        }

        private void Update()
        {
            if (isPaused is not null && isPaused()) return;
            
            transform.Translate(moveSpeed * bumpSpeedMultiplier * Time.deltaTime * Vector3.back);
            timeAlive += Time.deltaTime;

            if (timeAlive > maxTimeAlive)
            {
                tutSceneObjectProvider.RemoveEntry(gameObject);
                Destroy(gameObject);
            }
        }

        public void Bump(bool animateScale)
        {
            StartCoroutine(AnimateBump(animateScale));
        }

        /// <summary>
        /// Time advances only on unpaused frames, so a paused bump holds its current values. With
        /// bumpDuration 1 and t 0.5, both curves are read at 0.5. The end values at 1 are applied
        /// after the loop.
        /// </summary>
        private IEnumerator AnimateBump(bool animateScale)
        {
            float t = 0;
            while (t < bumpDuration)
            {
                bumpSpeedMultiplier = bumpSpeedCurve.Evaluate(t / bumpDuration);
                if (animateScale)
                {
                    transform.localScale = bumpScaleCurve.Evaluate(t / bumpDuration) * Vector3.one;
                }
                yield return null;
                if (isPaused is null || !isPaused())
                    t += Time.deltaTime;
            }
            
            bumpSpeedMultiplier = bumpSpeedCurve.Evaluate(1);
            if (animateScale)
            {
                transform.localScale = bumpScaleCurve.Evaluate(1) * Vector3.one;
            }
        }
    }
}
