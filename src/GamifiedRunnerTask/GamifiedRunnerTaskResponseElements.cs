/*
 * An obstacle element that watches the player's z position as the level scrolls, can halt the
 * level for a response window just before it, and reports once when the player reaches it. The
 * report passes the player's direction as an int, or -2 if the window ran out. SetPlayer must be
 * called first, since Update idles while player is unset; StopBeforeObstacle arms the pause, and
 * ResetPosition rearms the report for a retry.
 */
using System;
using TaskPattern;
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.InfiniteRunnerEngine;

namespace GamifiedRunnerTask
{
    public class GamifiedRunnerTaskResponseElements : MonoBehaviour, ITaskViewElements
    {
        protected Action <int> callback;

        private bool hasEntered;
        private bool stopBeforeObstacle;
        private bool isPaused;

        private float currentSpeed;
        private float reactionTime;
        private float timeOut;

        private bool timedOut;
        
        protected ListenRunner player;
        private GamifiedRunnerTaskResponseElements frontObstacle;

        private Vector3 startPosition;

        public bool WasPassedByPlayer => hasEntered; 
        
        protected virtual void Awake() {
            startPosition = transform.position;
        }

        private void Start() {
            // Speed is read once here and used both for the stop distance and to restore the level
            // after a pause.
            currentSpeed = LevelManager.Instance.Speed;
        }

        public void SetElementInFront(GamifiedRunnerTaskResponseElements elem)
        {
            frontObstacle = elem;
        }
        
        public virtual void AddListeners(Action<int> callback)
        {
            this.callback = callback;
        }

        public virtual void RemoveListeners()
        {
            callback = null;
        }

        private void Update()
        {
            if(hasEntered || !player)
            {
                return;
            }

            if (isPaused)
            {
                // While halted the window counts down; clamping to zero lets the check below
                // resume the run on timeout, just as a released mouse button does.
                timeOut -= Time.deltaTime;
                if (timeOut < 0)
                {
                    timeOut = 0;
                    timedOut = true;
                }
                
                if (Input.GetMouseButtonUp(0) || timeOut == 0)
                {
                    isPaused = false;
                    stopBeforeObstacle = false;
                    LevelManager.Instance.SetSpeed(currentSpeed);
                }

                return;

            }
            
            //Pause logic for full points section
            if (transform.position.z - currentSpeed * reactionTime <= player.transform.position.z && stopBeforeObstacle)
            {
                // Inside the stop zone of currentSpeed * reactionTime units (speed 10 and reaction
                // time 0.5 give 5 units), the pause waits until any obstacle in front has been
                // passed.
                if (frontObstacle == null || frontObstacle.WasPassedByPlayer)
                {
                    if (!player.WasMoved())
                    {
                        timeOut -= Time.deltaTime;
                        // The window already counts down during the approach; the level halts only
                        // within 0.2 seconds of travel, e.g. 2 units at speed 10.
                        if (transform.position.z - currentSpeed * 0.2 <= player.transform.position.z)
                        {
                            LevelManager.Instance.SetSpeed(0);
                            isPaused = true;
                        }
                    }
                }
            }

            // Once the player's z reaches the obstacle, hasEntered makes the report fire exactly
            // once, and player movement is disabled.
            if (transform.position.z > player.transform.position.z || hasEntered) return;

            hasEntered = true;
            InvokeCallback();
            player.DisableMovement();

        }
        
        
        
        protected virtual void InvokeCallback()
        {
            if (timedOut)
            {
                callback?.Invoke(-2);
            }
            else
            {
                callback?.Invoke((int)player.GetDirection());
            }
            
        }

        public void SuccessFeedback(bool success)
        {
            LevelManager.Instance.ObstacleFeedback(success);
            SuccessFeedbackVisual(success);
        }

        public virtual void SuccessFeedbackVisual(bool success)
        {
        }

        public void SetPlayer(PlayableCharacter spawn)
        {
            player = (ListenRunner)spawn;
        }

        public void SetReactionTime(float f)
        {
            reactionTime = f;
        }

        public float GetReactionTime()
        {
            return reactionTime;
        }

        /// <summary>
        /// timeOut is stored even when no pause is armed; a false b or a non-positive timeout
        /// leaves stopBeforeObstacle unchanged.
        /// </summary>
        public void StopBeforeObstacle(bool b, float timeOut)
        {
            this.timeOut = timeOut;
            if (timeOut > 0 & b)
            {
                stopBeforeObstacle = true;
            }
        }

        public virtual void ResetPosition()
        {
            hasEntered = false;
            timedOut = false;
            transform.position = startPosition;
            var lightning = GetComponentInChildren<LightningRemake>();
            if (lightning)
            {
                lightning.Reset();
            }
        }
    }
}
