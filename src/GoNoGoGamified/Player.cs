/*
 * Moves the runner between lanes and heights in response to on-screen buttons or swipes, and
 * exposes the Lane and Level that ObstacleManager reads when judging a wave. Setup wires the
 * inputs and must run before Update does anything, since Update returns while stageInfo is null.
 * SetNumLanes sets the bounds that limit left and right moves. Only one movement coroutine runs at
 * a time, tracked in curAnimation, so a request made while one is running, or while paused, is
 * dropped. Pause stops every animation timer and the animator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters;
using GoNoGo;
using UnityEngine;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

namespace GoNoGoGamified
{
    public class Player : MonoBehaviour
    {
        [SerializeField] private Button upButton, downButton, leftButton, rightButton;
        /// <summary>
        /// A swipe must be closer than this to its nearest allowed direction, as scored by
        /// GetClosestDirection, to trigger a move.
        /// </summary>
        [SerializeField, Range(0,1)] private float swipeClosenessThreshold = 0.3f;
        [SerializeField] private SwipeZone swipeZone;
        [SerializeField] private GameObject swipeIndicator;

        [Header("Animations")]
        [SerializeField] private AnimationCurve jumpCurve, duckCurve, switchLaneCurve;
        [SerializeField] private float footStepInterval = 0.5f;
        [SerializeField] private float jumpAnimDuration = 1f;
        [SerializeField] private float slideAnimDuration = 1f;
        [SerializeField] private float sideHopAnimDuration = 1f;
        /// <summary>
        /// Trigger names are hashed once so that SetTrigger calls need no string lookup.
        /// </summary>
        private static readonly int AnimJump = Animator.StringToHash("Jump");
        private static readonly int AnimHopL = Animator.StringToHash("HopL");
        private static readonly int AnimHopR = Animator.StringToHash("HopR");
        private static readonly int AnimSlideL = Animator.StringToHash("SlideL");
        private static readonly int AnimSlideR = Animator.StringToHash("SlideR");
        private Animator animator;
        
        /// <summary>
        /// Lane 0 sits at x = 0, and each lane is offset by defaultLaneWidth.
        /// </summary>
        public int Lane { get; private set; }
        /// <summary>
        /// High only during a jump, Low only during a duck, and Normal otherwise.
        /// </summary>
        public GoNoGoLevel Level { get; private set; }
        
        private Stimuli.GoNoGoGamifiedTaskStageInfo stageInfo;
        private GoNoGoGamifiedPropertyGroup gameProperties;
        private GoNoGoGameSoundAsset soundAsset;
        private float defaultLaneWidth;
        
        private Coroutine curAnimation;

        private Vector3 initialPos;
        private int numLanes, leftLaneBound, rightLaneBound;
        
        private bool isPaused;
        private float footStepTimer;

        private void Awake()
        {
            // Only the y and z values are used as the baseline; x is always recomputed from Lane.
            initialPos = transform.position;
        }

        public void Setup(Stimuli.GoNoGoGamifiedTaskStageInfo stageInfo, GoNoGoGameSoundAsset soundAsset, GameObject playerModelPrefab, float defaultLaneWidth)
        {
            this.stageInfo = stageInfo;
            this.soundAsset = soundAsset;
            this.defaultLaneWidth = defaultLaneWidth;
            // The explicit cast throws if the stage's properties are of another group type.
            gameProperties = (GoNoGoGamifiedPropertyGroup)this.stageInfo.GamifiedProperties;

            var model = Instantiate(playerModelPrefab, transform);
            animator = model.GetComponentInChildren<Animator>();

            swipeZone.Swiped += MoveInDirection;
            upButton.onClick.AddListener(MoveUp);
            downButton.onClick.AddListener(MoveDown);
            leftButton.onClick.AddListener(MoveLeft);
            rightButton.onClick.AddListener(MoveRight);

            // With Swipe input only the swipe zone and its indicator are shown, and every button
            // is hidden. With Tap input, the buttons shown follow the layout.
            swipeZone.gameObject.SetActive(stageInfo.NavInputMethod == NavInputMethod.Swipe);
            swipeIndicator.SetActive(stageInfo.NavInputMethod == NavInputMethod.Swipe);

            var hasLefRight = stageInfo.NavButtonLayout == NavButtonLayout.LeftRight || stageInfo.NavButtonLayout == NavButtonLayout.UpDownLeftRight;
            var hasUpDown = stageInfo.NavButtonLayout == NavButtonLayout.UpDown || stageInfo.NavButtonLayout == NavButtonLayout.UpDownLeftRight;
            
            // The single & evaluates both sides but gives the same result as &&.
            upButton.gameObject.SetActive(stageInfo.NavInputMethod == NavInputMethod.Tap & hasUpDown);
            downButton.gameObject.SetActive(stageInfo.NavInputMethod == NavInputMethod.Tap & hasUpDown);
            leftButton.gameObject.SetActive(stageInfo.NavInputMethod == NavInputMethod.Tap & hasLefRight);
            rightButton.gameObject.SetActive(stageInfo.NavInputMethod == NavInputMethod.Tap & hasLefRight);
        }

        /// <summary>
        /// Sets the lane with no bounds check and no animation. The next idle Update snaps x to the
        /// new lane.
        /// </summary>
        public void SetLane(int lane)
        {
            Lane = lane;
        }

        public void SetNumLanes(int numLanes)
        {
            // Bounds are recomputed only when the count changes. Until then both stay 0, so a
            // player in lane 0 can move neither left nor right.
            if (this.numLanes != numLanes)
            {
                this.numLanes = numLanes;
                var laneBounds = GoNoGoNavigationStimulus.CalcLaneBounds(numLanes);
                leftLaneBound = laneBounds.Item1;
                rightLaneBound = laneBounds.Item2;
            }
        }

        private void Update()
        {
            if (stageInfo == null || isPaused)
                return;

            // When idle, the player snaps to the lane's x. A footstep plays each time the timer
            // passes the interval, and subtracting the interval keeps the remainder so the cadence
            // does not drift.
            if (curAnimation == null)
            {
                transform.position = new Vector3(GetXPosForLane(Lane), initialPos.y, initialPos.z);

                footStepTimer += Time.deltaTime;
                if (footStepTimer > footStepInterval)
                {
                    footStepTimer -= footStepInterval;
                    soundAsset.PlayOneShotAudio(soundAsset.footstep, soundAsset.footstepVolume);
                }
            }
            else
            {
                // Holding the timer at the interval means the first idle frame after a move
                // exceeds it and plays a footstep right away.
                footStepTimer = footStepInterval;
            }
        }

        private float GetXPosForLane(int lane)
        {
            return lane * defaultLaneWidth;
        }

        public void MoveInDirection(Vector2 directionVector)
        {
            // The closest direction is chosen only among those in the current button layout, and a
            // weak match is ignored.
            var (direction, closeness) = GoNoGoDirectionUtils.GetClosestDirection(directionVector, stageInfo.NavButtonLayout);
            if (closeness > swipeClosenessThreshold)
            {
                switch (direction)
                {
                    case GoNoGoDirection.Up: MoveUp(); break;
                    case GoNoGoDirection.Down: MoveDown(); break;
                    case GoNoGoDirection.Left: MoveLeft(); break;
                    case GoNoGoDirection.Right: MoveRight(); break;
                }
            }
        }
        
        public void MoveLeft()
        {
            if (curAnimation == null && !isPaused)
            {
                // Checked here so no coroutine starts at an edge. AnimateLaneSwitch repeats the
                // check against the same bounds.
                if (Lane - 1 < leftLaneBound)
                    return;
                curAnimation = StartCoroutine(AnimateLaneSwitch(true, (float)gameProperties.LaneSwitchDuration));
            }
        }

        public void MoveRight()
        {
            if (curAnimation == null && !isPaused)
            {
                if (Lane + 1 > rightLaneBound)
                    return;
                curAnimation = StartCoroutine(AnimateLaneSwitch(false, (float)gameProperties.LaneSwitchDuration));
            }
        }

        private IEnumerator AnimateLaneSwitch(bool left, float duration)
        {
            var targetLane = left ? Lane - 1 : Lane + 1;

            // If player goes out of bounds, do nothing
            if (targetLane < leftLaneBound || targetLane > rightLaneBound)
            {
                yield break;
            }
            // Lane changes at the start of the hop, so a wave judged mid-hop already sees the
            // target lane.
            Lane = targetLane;

            soundAsset.PlayOneShotAudio(soundAsset.sidewaysHop, soundAsset.sidewaysHopVolume);

            if (animator != null)
            {
                // Scales the clip to the requested duration. For example, a 1 s clip with a 0.4 s
                // switch plays at speed 2.5.
                animator.speed = sideHopAnimDuration / duration;
                animator.SetTrigger(left ? AnimHopL : AnimHopR);
            }

            var startX = transform.position.x;
            var targetX = GetXPosForLane(targetLane);

            var timer = 0f;
            while (timer < duration)
            {
                // Normalised time stays below 1 inside the loop, so the exact target x is set
                // after the loop ends.
                var x = Mathf.Lerp(startX, targetX, switchLaneCurve.Evaluate(timer/duration));
                transform.position = new Vector3(x, initialPos.y, initialPos.z);

                // Yielding before adding time makes the first frame show the start position.
                yield return null;
                if(!isPaused)
                    timer += Time.deltaTime;
            }

            if (animator != null)
                animator.speed = 1;

            transform.position = new Vector3(targetX, initialPos.y, initialPos.z);
            curAnimation = null;
        }

        public void MoveUp()
        {
            if (curAnimation == null && !isPaused)
            {
                curAnimation = StartCoroutine(AnimateUp((float)gameProperties.JumpDuration));
            }
        }
        
        public void MoveDown()
        {
            if (curAnimation == null && !isPaused)
            {
                curAnimation = StartCoroutine(AnimateDown((float)gameProperties.DuckDuration));
            }        
        }

        private IEnumerator AnimateUp(float duration)
        {
            soundAsset.PlayOneShotAudio(soundAsset.jump, soundAsset.jumpVolume);

            if (animator != null)
            {
                animator.speed = jumpAnimDuration / duration;
                animator.SetTrigger(AnimJump);
            }


            // Level is High for the whole jump duration, however high the curve places the model
            // at the time.
            Level = GoNoGoLevel.High;
            var x = GetXPosForLane(Lane);

            var timer = 0f;
            while (timer < duration)
            {
                // Height is the curve value times JumpHeight. For example, a curve peak of 1 with
                // JumpHeight 1.5 lifts the model 1.5 units.
                var y = jumpCurve.Evaluate(timer/duration) * (float)gameProperties.JumpHeight;
                transform.position = new Vector3(x, initialPos.y + y, initialPos.z);

                yield return null;
                if(!isPaused)
                    timer += Time.deltaTime;
            }

            soundAsset.PlayOneShotAudio(soundAsset.landFromJump, soundAsset.landFromJumpVolume);

            if (animator != null)
                animator.speed = 1;

            Level = GoNoGoLevel.Normal;
            transform.position = new Vector3(x, initialPos.y, initialPos.z);
            curAnimation = null;
        }

        private IEnumerator AnimateDown(float duration)
        {
            soundAsset.PlayOneShotAudio(soundAsset.slide, soundAsset.slideVolume);

            if (animator != null)
            {
                animator.speed = slideAnimDuration / duration;
                // Picks one of two slide animations at random; the choice does not affect Lane or
                // Level.
                animator.SetTrigger(UnityEngine.Random.value < .5f ? AnimSlideL : AnimSlideR);
            }

            Level = GoNoGoLevel.Low;
            float x = GetXPosForLane(Lane);
            
            // A duck has no vertical motion; it only holds Level at Low for a pause-aware
            // duration.
            yield return StartCoroutine(WaitCoroutine(duration));

            if (animator != null)
                animator.speed = 1;

            Level = GoNoGoLevel.Normal;
            transform.position = new Vector3(x, initialPos.y, initialPos.z);
            curAnimation = null;
        }

        /// <summary>
        /// Sets animator speed to 0 while paused and to 1 on resume.
        /// </summary>
        public void Pause(bool b)
        {
            isPaused = b;
            if (animator != null)
                animator.speed = b ? 0 : 1;
        }
        
        private IEnumerator WaitCoroutine(float seconds)
        {
            var timer = 0f;
            while (timer < seconds)
            {
                if(!isPaused)
                    timer += Time.deltaTime;
                yield return null;
            }
        }
    }

}
