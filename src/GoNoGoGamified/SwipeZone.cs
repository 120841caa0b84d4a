/*
 * Tracks a pointer drag across the zone and keeps a smoothed velocity of it. On release, it raises
 * Swiped with that velocity's unit direction, which Player turns into a move.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GoNoGoGamified
{
    public class SwipeZone : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerMoveHandler
    {
        [SerializeField, Range(0.01f, 10f)] private float responsiveness = 3.5f;
        [SerializeField] private Image touchIndicator;
        
        private bool swiping;
        private Vector2 velocity;
        private Vector2 lastPosition;

        private double lastTime;

        public event Action<Vector2> Swiped;

        private void Awake()
        {
            if (touchIndicator)
            {
                touchIndicator.enabled = false;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            swiping = true;
            if (touchIndicator)
            {
                touchIndicator.enabled = true;
                touchIndicator.transform.position = eventData.position;
            }
            velocity = Vector2.zero;
            lastPosition = eventData.position;
            lastTime = Time.timeSinceLevelLoad;
        }

        public void OnPointerMove(PointerEventData eventData)
        {
            if (swiping)
            {
                if (touchIndicator)
                {
                    touchIndicator.transform.position = eventData.position;
                }
                // Two pointer events can share a timestamp, and skipping them avoids dividing by
                // zero.
                var time = (float)(Time.timeSinceLevelLoadAsDouble - lastTime);
                if (time <= 0f)
                {
                    return;
                }
                var newVelocity = (eventData.position - lastPosition) / time; // Velocity = pos1 - pos0 / time1 - time0 
                // Exponential smoothing: the weight of the new sample is 1 - e^(-responsiveness ×
                // dt). For example, responsiveness 3.5 with dt 0.1 gives about 0.30, so higher
                // responsiveness follows the finger faster.
                velocity = Vector2.Lerp(velocity, newVelocity, 1 - Mathf.Exp(-responsiveness * time));
                lastPosition = eventData.position;
                lastTime = Time.timeSinceLevelLoad;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            swiping = false;
            if (touchIndicator)
            {
                touchIndicator.enabled = false;
            }
            // Only the direction is passed on. A release with no movement gives a zero vector,
            // since Unity normalises a zero vector to zero.
            Swiped?.Invoke(velocity.normalized);
        }
    }
}
