/*
 * Drives one ball in arena units. Presenting reads the start position from the RectTransform,
 * picks a random direction at the configured speed and starts motion. The parent view calls
 * OnFixedUpdate on each physics step. That call bends the heading by the deviation algorithm,
 * advances the position by velocity times the fixed timestep and writes it back to the
 * RectTransform. Reflections and position corrections come from the parent's collision pass.
 */
using Algorithm.RandomDeviationAlgorithm;
using TaskPattern;
using UnityEngine;

namespace Mot
{
    /// <summary>
    /// A standalone element that controls a MOT stimulus BALL
    /// Works in unitspace
    /// </summary>
    public class MotStimulusBallView : GeneralTaskView
    {
        public enum VisualState
        {
            distractor,
            target,
            focus
        }

        private MotStimulusBallViewElements _elements => Elements as MotStimulusBallViewElements;
        private MotStimulusItemBallConfig _config => Config as MotStimulusItemBallConfig;
        private Algorithm.RandomDeviationAlgorithm.IRandomDeviationAlgorithm _randomDeviationAlgorithm;
        /// <summary>
        /// Copied from the config, so a later config change has no effect until ApplyConfig runs
        /// again.
        /// </summary>
        private float _moveSpeed;
        private bool _isMoving = false;
        
        // "Physics" state
        public Vector2 Position { get; private set; }
        /// <summary>
        /// Kept at constant magnitude by steering, except after StopMovement sets it to zero.
        /// </summary>
        public Vector2 Velocity { get; private set; }

        protected override void PreparePresent()
        {
            Position = _elements.rectTransform.anchoredPosition;
            // A normalized random unit vector scaled by moveSpeed; for example, speed 2 gives a
            // velocity of length 2 in a random direction.
            Velocity = Random.insideUnitCircle.normalized * _config.moveSpeed;
            // ApplyConfig sets the deviation algorithm, which OnFixedUpdate needs before _isMoving
            // turns true.
            ApplyConfig();
            _isMoving = true;
        }

        private void ApplyConfig()
        {
            _elements.ballImage.rectTransform.sizeDelta = new Vector2(_config.visualDotSize, _config.visualDotSize);
            _moveSpeed = _config.moveSpeed;
            
            _randomDeviationAlgorithm = _config.RandomDeviationAlgorithm;
        }

        public void SetVisualState(VisualState visualState)
        {
            switch(visualState)
            {
                // Leave this switch here because we might use some additional visual states later
                case VisualState.distractor:
                    _elements.ballImage.color = Color.yellow;
                    break;
                case VisualState.target:
                    _elements.ballImage.color = Color.blue;
                    break;
                case VisualState.focus:
                    _elements.ballImage.color = Color.white;
                    // Only the focus state sets the label; the other cases leave the text
                    // unchanged.
                    _elements.ballText.text = "?";
                    break;
            }
        }
        
        public void SetPosition(Vector2 position)
        {
            // Only the stored position changes; the RectTransform follows at the next
            // OnFixedUpdate while moving.
            Position = position;
        }

        public void StopMovement()
        {
            _isMoving = false;
            // With zero velocity, later reflections also yield zero, so a stopped ball stays
            // still.
            Velocity = Vector2.zero;
        }
        
        protected override bool DoDismiss()
        {
            // Destroys the ball's scene object, so this view has nothing left to present
            // afterwards.
            Object.Destroy(_elements.gameObject);
            return base.DoDismiss();
        }

        public void OnFixedUpdate()
        {
            // Stopped or unprepared balls skip steering, movement and the rect update.
            if (!_isMoving) return;
            
            ApplyRandomSteering();
            MovePosition();
            ApplyPositionToRect();
        }
    
        private void ApplyRandomSteering()
        {
            var deviation = _randomDeviationAlgorithm.GetDeviation();
            // Normalizing and rescaling keeps the speed at _moveSpeed whatever the deviation; the
            // deviation is used as an angle in radians.
            Velocity = Rotate(Velocity, (float)deviation).normalized * _moveSpeed;
        }
        
        private void MovePosition()
        {
            // Speed is in units per second; for example, speed 100 with a 0.02 s fixed step moves
            // 2 units.
            Position += Velocity * Time.fixedDeltaTime;
        }

        private void ApplyPositionToRect()
        {
            _elements.rectTransform.anchoredPosition = Position;
        }
        
        public void ReflectOffWall(Vector2 wallNormal)
        {
            // Vector2.Reflect mirrors the velocity across the surface with this normal, keeping
            // its length.
            Velocity = Vector2.Reflect(Velocity, wallNormal.normalized);
        }

        public void ReflectOffBall(Vector2 collisionNormal)
        {
            Velocity = Vector2.Reflect(Velocity, collisionNormal.normalized);
        }

        /// <summary>
        /// Counter-clockwise 2D rotation; for example, (1,0) rotated by pi/2 gives (0,1).
        /// </summary>
        private static Vector2 Rotate(Vector2 v, float radians)
        {
            var cos = Mathf.Cos(radians);
            var sin = Mathf.Sin(radians);
            return new Vector2(
                v.x * cos - v.y * sin,
                v.x * sin + v.y * cos
            );
        }
    }
}
