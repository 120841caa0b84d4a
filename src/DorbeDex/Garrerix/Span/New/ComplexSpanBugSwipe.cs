/*
 * Runs one stimulus of the complex span task. SetDirectionAndComplexType points it in a direction
 * and gives it a fast or slow type. The player answers with a mouse swipe or, in tapping mode,
 * with a direction button routed through ComplexSpanTapping to TapSelection, and the result goes
 * to the callback stored by Initialize. A swipe is measured in viewport space from mouse down to
 * mouse up, and one too short to count starts a spring-back of MagnitudeOfSwipePercentage that
 * Update drives. Initialize must run before the other calls, and ResetValues must run between
 * stimuli because SetDirection rotates relative to the current rotation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorbeDex.Garrerix.Span.New
{
    public class ComplexSpanBugSwipe : MonoBehaviour
    {
        /// <summary>
        /// Equals 1 at rest and falls as the drag lengthens. For example, a drag of 0.025 viewport
        /// units gives 1 - 0.025 / 0.05 = 0.5, and a drag of 0.05 gives 0. It is not clamped, so
        /// longer drags go negative.
        /// </summary>
        public float MagnitudeOfSwipePercentage { get; private set; } = 1f;
        /// <summary>
        /// Starts at MAX, which matches no case in Answer, so answering before a type is set only
        /// logs a message.
        /// </summary>
        public SpanManager.ComplexType CurrentType { get; private set; } = SpanManager.ComplexType.MAX;
        public SpanManager.ComplexMovementDirection DirectionOfStimMovement { get; set; }
        /// <summary>
        /// Set by a swipe in StopDragging or a button in TapSelection, then compared in Answer
        /// against the stimulus direction.
        /// </summary>
        public SpanManager.ComplexMovementDirection LastSelectedDirection { get; private set; }
        [SerializeField] private SpriteRenderer projectionLight;
        [SerializeField] private ParticleSystem particles;
        [SerializeField] private Color slowColor;
        [SerializeField] private Color fastColor;
        [SerializeField] private Color defaultColor;
        [SerializeField] private ComplexSpanTapping tapping;
        public bool HasSwiped { get; private set; }
        public bool IsActive { get; private set; }
        public CircleCollider2D CircleCollider { get; private set; }
        public bool MouseDownOnCurrentStim { get; set; }

        private bool returningToOriginalState;
        private float lerpTime;
        private float magnitudeStartValue;
        private Vector3 originalPos;
        private Vector2 swipeStartViewportPos;
        /// <summary>
        /// Measured in viewport units, where 1 is the full screen, so 0.05 is 5% of the screen
        /// whatever its resolution.
        /// </summary>
        private const float minimumSwipePercentage = 0.05f;
        private Action<bool> answer;
        private bool usingComplexTapping;
        /// <summary>
        /// Holds each of the four directions with its opposite, for the Fast rule in Answer. MAX
        /// has no entry.
        /// </summary>
        private Dictionary<SpanManager.ComplexMovementDirection, SpanManager.ComplexMovementDirection> directionAndOppositePairs = new Dictionary<SpanManager.ComplexMovementDirection, SpanManager.ComplexMovementDirection>();

        private void Awake()
        {
            // Captured once so that ResetValues can return the stimulus to where it was placed in
            // the scene.
            originalPos = transform.localPosition;
            CircleCollider = GetComponent<CircleCollider2D>();
            directionAndOppositePairs.Add(SpanManager.ComplexMovementDirection.down, SpanManager.ComplexMovementDirection.up);
            directionAndOppositePairs.Add(SpanManager.ComplexMovementDirection.up, SpanManager.ComplexMovementDirection.down);
            directionAndOppositePairs.Add(SpanManager.ComplexMovementDirection.left, SpanManager.ComplexMovementDirection.right);
            directionAndOppositePairs.Add(SpanManager.ComplexMovementDirection.right, SpanManager.ComplexMovementDirection.left);
        }
        private void Update()
        {
            // Advances the spring-back started by a too-short swipe or by FailedDrag, one step per
            // frame.
            if (returningToOriginalState)
            {
                ReturnToOriginalState();
                // ReturnToOriginalState clamps lerpTime to 1, so this fires on the frame the
                // magnitude reaches 1, and it clears the timer for the next spring-back.
                if (lerpTime >= 1f)
                {
                    lerpTime = 0f;
                    magnitudeStartValue = 0f;
                    returningToOriginalState = false;
                }
            }
        }

        /// <summary>
        /// Registers TapSelection with the tapping component whatever the mode, but
        /// usingComplexTapping decides whether its buttons are shown in SetDirectionAndComplexType
        /// and Clear.
        /// </summary>
        public void Initialize(Action<bool> answer, bool usingComplexTapping, SpanManager.ComplexMovementScheme moveScheme)
        {
            this.answer = answer;
            this.usingComplexTapping = usingComplexTapping;
            tapping.Initialize(TapSelection, moveScheme);
        }
        public void CorrectAnswer() { answer.Invoke(true); }
        public void IncorrectAnswer() { answer.Invoke(false); }

        public void SetDirectionAndComplexType(SpanManager.ComplexMovementDirection directionOfStimMovement, SpanManager.ComplexType type)
        {
            SetDirection(directionOfStimMovement);
            SetType(type);
            // Turns the collider on so Unity's OnMouseDown, OnMouseDrag and OnMouseUp start
            // reaching this object. Clear turns it off again.
            CircleCollider.enabled = true;
            IsActive = true;
            particles.Play();
            if (usingComplexTapping)
            {
                tapping.SetActiveRelevantButtons(true);
                tapping.SetInteractableRelevantButtons(true);
            }
        }

        /// <summary>
        /// Transform.Rotate adds to the current rotation, so the angles here assume ResetValues has
        /// zeroed it; up is the unrotated pose. For example, left adds 90 degrees about z.
        /// </summary>
        private void SetDirection(SpanManager.ComplexMovementDirection directionOfStimMovement)
        {
            DirectionOfStimMovement = directionOfStimMovement;
            switch (directionOfStimMovement)
            {
                case SpanManager.ComplexMovementDirection.down:
                    transform.Rotate(new Vector3(0, 0, 180));
                    break;
                case SpanManager.ComplexMovementDirection.left:
                    transform.Rotate(new Vector3(0, 0, 90));
                    break;
                case SpanManager.ComplexMovementDirection.right:
                    transform.Rotate(new Vector3(0, 0, 270));
                    break;
                case SpanManager.ComplexMovementDirection.up:
                    break;
                default:
                    Debug.Log(string.Format("Unrecognized ComplexMovementDirection: {0}",
                        directionOfStimMovement));
                    break;
            }
        }

        private void SetType(SpanManager.ComplexType type)
        {
            // MainModule is a handle onto the particle system, so setting startSpeed on this local
            // copy changes the live system.
            ParticleSystem.MainModule psmain = particles.main;

            CurrentType = type;
            switch (CurrentType)
            {
                case SpanManager.ComplexType.Fast:
                    // Fast particles start at 5 to 10 units per second and slow ones at 1 to 3, so
                    // the two types look different besides their light colour.
                    psmain.startSpeed = new ParticleSystem.MinMaxCurve(5f, 10f);
                    projectionLight.color = fastColor;
                    break;
                case SpanManager.ComplexType.Slow:
                    psmain.startSpeed = new ParticleSystem.MinMaxCurve(1f, 3f);
                    projectionLight.color = slowColor;
                    break;
                default:
                    Debug.Log(string.Format("Unrecognized ComplexType: {0}", CurrentType));
                    break;
            }
        }

        private void OnMouseDown()
        {
            // Stores the start in viewport coordinates, matching the units of
            // minimumSwipePercentage.
            swipeStartViewportPos = Garrerix.Scene.GarrerixCamera.instance.Camera.ScreenToViewportPoint(Input.mousePosition);
            MouseDownOnCurrentStim = true;
        }

        private void OnMouseDrag()
        {
            // Only drags that began on this stimulus update the magnitude. The flag is public, so
            // other code can set or clear it.
            if (MouseDownOnCurrentStim)
            {
                Vector2 swipeVector = (Vector2)Garrerix.Scene.GarrerixCamera.instance.Camera.ScreenToViewportPoint(Input.mousePosition) - swipeStartViewportPos;
                float magnitude = swipeVector.magnitude;
                MagnitudeOfSwipePercentage = 1f - magnitude / minimumSwipePercentage;
            }
        }

        private void OnMouseUp()
        {
            if (MouseDownOnCurrentStim)
            {
                StopDragging();
                MouseDownOnCurrentStim = false;
            }
        }

        /// <summary>
        /// Reads the current mouse position again rather than the last drag value, so the final
        /// swipe is measured from mouse down to the release point.
        /// </summary>
        public void StopDragging()
        {
            Vector2 swipeVector = (Vector2)Garrerix.Scene.GarrerixCamera.instance.Camera.ScreenToViewportPoint(Input.mousePosition) - swipeStartViewportPos;
            float magnitude = swipeVector.magnitude;
            Vector2 normalizedVector = swipeVector.normalized;
            // A swipe of 0.05 viewport units or less gives no answer. The spring-back starts from
            // the magnitude the drag reached, and the stimulus stays active for another try.
            if (magnitude <= minimumSwipePercentage)
            {
                returningToOriginalState = true;
                magnitudeStartValue = MagnitudeOfSwipePercentage;
                return;
            }

            // Picks the dominant axis, and ties go horizontal. For example, a swipe of (0.1, -0.1)
            // has equal components, so it counts as right.
            if (Math.Abs(normalizedVector.x) >= Math.Abs(normalizedVector.y))
            {
                if (normalizedVector.x >= 0)
                {
                    LastSelectedDirection = SpanManager.ComplexMovementDirection.right;
                }
                else
                {
                    LastSelectedDirection = SpanManager.ComplexMovementDirection.left;
                }
            }
            else
            {
                if (normalizedVector.y >= 0)
                {
                    LastSelectedDirection = SpanManager.ComplexMovementDirection.up;
                }
                else
                {
                    LastSelectedDirection = SpanManager.ComplexMovementDirection.down;
                }
            }

            Answer();
        }

        /// <summary>
        /// Fast stimuli need a swipe away from their direction and slow ones a swipe along it. For
        /// example, a Fast stimulus pointing up is correct only for down, and a Slow one only for
        /// up.
        /// </summary>
        private void Answer()
        {
            //Determine whether swipe/tapping was correct and give answer to trial manager
            switch (CurrentType)
            {
                case SpanManager.ComplexType.Fast:
                    SpanManager.ComplexMovementDirection opposite;
                    // DirectionOfStimMovement is normally one of the four keys. For MAX,
                    // TryGetValue fails and opposite is left at the enum's default value.
                    directionAndOppositePairs.TryGetValue(DirectionOfStimMovement, out opposite);
                    if (LastSelectedDirection == opposite)
                    {
                        CorrectAnswer();
                        break;
                    }
                    IncorrectAnswer();
                    break;
                case SpanManager.ComplexType.Slow:
                    if (LastSelectedDirection == DirectionOfStimMovement)
                    {
                        CorrectAnswer();
                        break;
                    }
                    IncorrectAnswer();
                    break;
                default:
                    Debug.Log(string.Format("Unrecognized ComplexType: {0}", CurrentType));
                    break;
            }
            // Restores the light after every answer, including the unrecognised-type case, which
            // sends no answer.
            projectionLight.color = defaultColor;
        }

        /// <summary>
        /// Counts the attempt as incorrect right away and springs the magnitude back. It does not
        /// change LastSelectedDirection.
        /// </summary>
        public void FailedDrag()
        {
            returningToOriginalState = true;
            magnitudeStartValue = MagnitudeOfSwipePercentage;
            IncorrectAnswer();
            projectionLight.color = defaultColor;
        }

        /// <summary>
        /// Turns the buttons off as non-interactable before answering, so one tap produces one
        /// answer.
        /// </summary>
        private void TapSelection(SpanManager.ComplexMovementDirection direction)
        {
            tapping.SetInteractableRelevantButtons(false);
            LastSelectedDirection = direction;
            Answer();
        }

        private void ReturnToOriginalState()
        {
            // Lerps from the magnitude where the swipe ended toward 1. lerpTime grows by 10 per
            // second, so the return takes about 0.1 s, which is about six frames at 60 fps.
            MagnitudeOfSwipePercentage = Mathf.Lerp(magnitudeStartValue, 1f, lerpTime);
            lerpTime += Time.deltaTime * 10f;
            if (lerpTime > 1f)
            {
                lerpTime = 1f;
            }
        }

        /// <summary>
        /// Hides the stimulus and stops its input, but keeps rotation, direction and magnitude.
        /// ResetValues restores those.
        /// </summary>
        public void Clear()
        {
            IsActive = false;
            particles.Stop();
            particles.Clear();
            CircleCollider.enabled = false;
            projectionLight.color = defaultColor;
            if (usingComplexTapping)
            {
                tapping.SetActiveRelevantButtons(false);
                tapping.SetInteractableRelevantButtons(false);
            }
        }

        public void ResetValues()
        {
            HasSwiped = false;
            transform.localPosition = originalPos;
            // Zeroes the world rotation so the next SetDirection rotates from the upright pose.
            transform.rotation = Quaternion.Euler(Vector3.zero);
            // MAX marks that no direction is set. It is not a key in directionAndOppositePairs.
            DirectionOfStimMovement = SpanManager.ComplexMovementDirection.MAX;
            swipeStartViewportPos = Vector3.zero;
            MagnitudeOfSwipePercentage = 1f;
        }
    }
}
