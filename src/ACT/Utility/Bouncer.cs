/*
 * Moves a UI element's RectTransform up and down on its y axis, between its starting anchored
 * position and bounceLength above it, at bounceLength × bounceSpeed units per second as timed by a
 * Stopwatch. Update must be called every frame. While the GameObject is active in the hierarchy,
 * Update holds one Queueing VSync request on FramerateManager. When the object goes inactive,
 * Update releases that request and calls Reset, which puts the element back at its start and stops
 * the clock.
 */
using System.Diagnostics;
using UnityEngine;

namespace ACT.Utility
{
    public class Bouncer
    {
        /// <summary>
        /// Set while a VSync request is held, so each RequestVSync is matched by exactly one
        /// ReleaseVSync.
        /// </summary>
        private bool _isActive = false;

        private readonly GameObject gameObject;
        
        private readonly RectTransform rectTransform;
        private readonly float        bounceLength;
        private readonly float        bounceSpeed;

        private readonly Vector2 initialPos;

        /// <summary>
        /// Times the gap between Update calls; Reset stops and zeroes it, so timing starts again
        /// from the next active frame.
        /// </summary>
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();
        private          bool      movingUp  = true;

        public Bouncer(GameObject gameObject, float bounceLength, float bounceSpeed)
        {
            this.gameObject   = gameObject;
            this.bounceLength = bounceLength;
            this.bounceSpeed  = bounceSpeed;
            rectTransform     = gameObject.GetComponent<RectTransform>();

            // When there is no RectTransform, Reset and Update return at once and the element
            // never moves.
            if (rectTransform != null)
                initialPos = rectTransform.anchoredPosition;
        }

        public void Reset()
        {
            if (rectTransform == null)
                return;
            
            stopwatch.Reset();
            rectTransform.anchoredPosition = initialPos;
            movingUp = true;
        
        } 
        
        public void Update()
        {
            if (rectTransform == null)
                return;
            
            if (!gameObject.activeInHierarchy)
            {
                if (_isActive)
                {
                    FramerateManager.instance.ReleaseVSync(FramerateManager.RequestHierarchy.Queueing);
                    _isActive = false;
                }
                Reset();
                
                return;
            }

            if (!_isActive)
            {
                FramerateManager.instance.RequestVSync(FramerateManager.RequestHierarchy.Queueing);
                _isActive = true;
            }
            
            // The first active frame after construction-time reset or Reset only restarts the
            // clock, so time spent inactive never turns into movement.
            if (!stopwatch.IsRunning)
            {
                stopwatch.Start();
                return;
            }
            
            // t is the current offset above the starting y, kept between 0 and bounceLength.
            var t = rectTransform.anchoredPosition.y - initialPos.y;
            // Distance for this frame is elapsed seconds × bounceLength × bounceSpeed, so
            // bounceSpeed counts full lengths per second; e.g. 0.02 s × 10 × 2 = 0.4 units.
            var frameDistance = (float)(stopwatch.Elapsed.TotalSeconds * bounceLength * bounceSpeed);
            stopwatch.Restart();
            // Spends the distance and reflects off the top and bottom. For example, with length
            // 10, t = 9.8, moving up and distance 0.4: 0.2 reaches 10 and flips direction, and the
            // remaining 0.2 leaves t at 9.8.
            while (frameDistance > 0f)
            {
                if (movingUp)
                {
                    if (t + frameDistance <= bounceLength)
                    {
                        t           += frameDistance;
                        frameDistance =  0f;
                    }
                    else
                    {
                        frameDistance -= bounceLength       - t;
                        t             =  bounceLength;
                        movingUp      =  false;
                    }
                }
                else
                {
                    if (t - frameDistance >= 0f)
                    {
                        t             -= frameDistance;
                        frameDistance =  0f;
                    }
                    else
                    {
                        frameDistance -= t;
                        t             =  0f;
                        movingUp      =  true;
                    }
                }
            }

            // Only y changes; x stays at its starting value.
            rectTransform.anchoredPosition = new Vector2(initialPos.x, initialPos.y + t);
        }
    }
}
