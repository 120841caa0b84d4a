/*
 * Runs the display of one tracking trial. Preparing sizes the circular arena, spawns the balls at
 * spaced random spots, tints the listed targets and can scale the arena to screen height.
 * Presenting starts every ball; after the cueing time the targets return to the distractor look.
 * After the tracking time all balls stop and the focus ball is marked before PresentDone. Each
 * physics step moves the balls, keeps them inside the ring and off the inner obstacle, then
 * separates overlapping pairs.
 */
using System.Collections.Generic;
using System.Linq;
using MotFeedback;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using Algorithm.Probe.DataModel;
using TMPro;

namespace Mot
{
    public class MotStimulusView : GeneralTaskView
    {
        /// <summary>
        /// Every ball in creation order; focusIndex indexes into this list.
        /// </summary>
        private readonly List<MotStimulusBallView> _balls = new();
        
        /// <summary>
        /// The subset tinted as targets during cueing and reverted afterwards.
        /// </summary>
        private List<MotStimulusBallView> _targetBalls = new();
        /// <summary>
        /// Spawn spots used so far, checked so new balls start apart; cleared together with the
        /// balls.
        /// </summary>
        private List<Vector2> _ballPositions = new();
        
        // By default will return this view elements
        // There also is a member in this class called Elements, which points to the base view elements
        private MotStimulusViewElements _elements => Elements as MotStimulusViewElements;
        
        protected MotStimulusViewConfig _config => Config as MotStimulusViewConfig;

        /// <summary>
        /// Adds a listener to the MOT Stimulus Ball
        /// </summary>
        /// <param name="ball"> The MOT stimulus ball </param>
        public void RegisterBall(MotStimulusBallView ball) => _balls.Add(ball);
        
        /// <summary>
        /// Removes a MOT stimulus ball object from a list of MOT stimulus ball objects
        /// </summary>
        /// <param name="ball"> The MOT stimulus ball </param>
        public void UnregisterBall(MotStimulusBallView ball) => _balls.Remove(ball);
        
        protected override void PreparePresent()
        {
            // Positioning the arena (Field)
            _elements.arenaRectTransform.sizeDelta = new Vector2(_config.itemConfig.circularFieldDiameter, _config.itemConfig.circularFieldDiameter);
            // Creating the balls
            CreateItems();

            // Scale is (screen height − padding) / field diameter; for example, (1080 − 80) / 500
            // gives 2.
            if (_config.circleFitsScreenSize)
            {
                var screenSize = Screen.height;
                var scale = (screenSize - _config.circleResizePadding) / _config.itemConfig.circularFieldDiameter;
                _elements.arenaRectTransform.transform.localScale = Vector3.one * scale;
            }
            
            // Hooked last, so physics steps begin only once the balls exist.
            _elements.FixedUpdateCallback = OnFixedUpdate;
        }
        
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            // Call the balls that present the visual cues
            PresentItems();
            
            return true;
        }

        protected override bool DoDismiss()
        {
            // Coroutines on the elements component are stopped and the physics hook is removed
            // before the balls are destroyed.
            _elements.StopAllCoroutines();
            _elements.FixedUpdateCallback = null;
            DismissItems();
            return false;
        }

        private void CreateItems()
        {
            // Remove old items
            if (_balls != null)
            {
                // Clears any balls and recorded positions from an earlier trial before spawning
                // new ones.
                DismissItems();
            }
            
            // targets is consumed from the front against ball index i, so it must be ascending.
            // For example, [1,3] with 5 dots marks balls 1 and 3, while [3,1] marks only ball 3.
            var indices = _config.itemConfig.targets.ToList();
            for (int i = 0; i < _config.itemConfig.numberOfDots; i++)
            {
                var ballElements = Object.Instantiate(
                    _elements.ballPrefab,
                    Vector3.zero,
                    Quaternion.identity
                );
                
                ballElements.transform.SetParent(_elements.arenaRectTransform);
                ballElements.transform.localScale = Vector3.one;
                // RandomPosInArena also records this spot, so later balls are spawned away from
                // it.
                ballElements.rectTransform.anchoredPosition = RandomPosInArena();
                
                var ballView = new MotStimulusBallView();
                ballView.SetElements(ballElements);
                
                ballView.Configure(new MotStimulusItemBallConfig
                {
                    moveSpeed = _config.itemConfig.moveSpeed,
                    visualDotSize = _config.itemConfig.dotDiameter,
                    RandomDeviationAlgorithm =_config.itemConfig.RandomDeviationAlgorithm 
                });
                // Set to distractor by default
                ballView.SetVisualState(MotStimulusBallView.VisualState.distractor);
                
                if (indices.Count != 0 && indices[0] == i)
                {
                    indices.RemoveAt(0);
                    ballView.SetVisualState(MotStimulusBallView.VisualState.target);
                    
                    _targetBalls.Add(ballView);
                }
                // Registration order fixes each ball's index, which focusIndex refers to later.
                RegisterBall(ballView);
            }
        }

        private void PresentItems()
        {
            foreach (var ball in _balls)
            {
                ball.Present(null);
            }

            // cueingTime is in milliseconds; for example, 2000 gives a 2 second cue.
            RunAfterDelay(_config.itemConfig.cueingTime/1000f, CueDone);
        }
        
        private void CueDone()
        {
            // Remove the distinctive visual features of the targets
            foreach (var ball in _targetBalls)
            {
                ball.SetVisualState(MotStimulusBallView.VisualState.distractor);
            }

            // trackingTime is also in milliseconds, counted from the end of cueing.
            RunAfterDelay(_config.itemConfig.trackingTime/1000f, TrackingDone);
        }
        
        private void TrackingDone()
        {
            // Stop all the balls
            foreach (var ball in _balls)
            {
                ball.StopMovement();
            }

            // focusIndex must lie between 0 and numberOfDots − 1.
            _balls[_config.itemConfig.focusIndex].SetVisualState(MotStimulusBallView.VisualState.focus);
            PresentDone();
        }
        
        private void DismissItems()
        {
            // ToList iterates over a copy, so the loop stays valid even if a ball's dismissal
            // changes _balls.
            foreach (var ball in _balls.ToList())
            {
                ball.Dismiss(null);
            }
            
            _balls.Clear();
            _targetBalls.Clear();
            _ballPositions.Clear();
        }

        #region Balls Functionality
        private Vector2 RandomPosInArena()
        {
            // Alwas calculate real max radius FIRST (once)
            var outerRadius = _config.itemConfig.circularFieldDiameter / 2f - _config.itemConfig.dotsDistance;
            // With inner diameter 100 and dotsDistance 20 the inner radius is 70, so spawns fall
            // between radius 70 and 230.
            var innerRadius = _config.itemConfig.innerCircularFieldDiameter / 2f + _config.itemConfig.dotsDistance;

            // hard guard, avoid infinite loop
            if (innerRadius >= outerRadius)
            {
                Debug.LogError("RandomPos: inner exclusion radius >= outer spawn radius, no valid spawn area.");
                return Vector2.zero;
            }

            Vector2 candidate;
            int safety = 0;
            do
            {
                // Samples uniformly inside the outer disk; a sample is rejected inside the inner
                // radius or too near an earlier spawn.
                candidate = Random.insideUnitCircle * outerRadius;
                safety++;
                if (safety >= 100)
                {
                    Debug.LogWarning("RandomPos: hit max attempts, returning best candidate.");
                    // After 100 tries the last sample is kept, even if it is rejected.
                    break;
                }
            }
            while (candidate.magnitude <= innerRadius || SpawnInObject(candidate, _ballPositions));

            // Recorded even when the attempt limit was reached.
            _ballPositions.Add(candidate);
            return candidate;
        }

        private bool SpawnInObject(Vector2 pos, List<Vector2> allBallPos)
        {
            if (allBallPos.Count == 0) return false;

            // Spawn spacing is twice dotsDistance, double the minimum distance used in ball
            // collisions.
            var dist = 2 * _config.itemConfig.dotsDistance;
            for (int i = 0; i < allBallPos.Count; i++)
                if (Vector2.Distance(pos, allBallPos[i]) <= dist)
                    return true;

            return false;
        }
        
        /// <summary>
        /// Order matters: every ball moves first, then all wall fixes run, then pair separation
        /// sees the corrected positions.
        /// </summary>
        private void OnFixedUpdate()
        {
            // Step physics first
            foreach (var ball in _balls)
                ball.OnFixedUpdate();

            // Collisions
            for (var i = 0; i < _balls.Count; i++)
                ResolveWallCollisions(_balls[i]);

            // Each unordered pair is checked once; n balls give n(n−1)/2 checks, for example 28
            // for 8 balls.
            for (var i = 0; i < _balls.Count; i++)
                for (var j = i + 1; j < _balls.Count; j++)
                    ResolveBallCollision(_balls[i], _balls[j]);
        }
        
        private void ResolveWallCollisions(MotStimulusBallView ball)
        {
            ResolveOuterWall(ball);

            // The inner obstacle is checked only when its diameter is positive.
            if (_config.itemConfig.innerCircularFieldDiameter / 2f> 0f)
                ResolveInnerObstacle(ball);
        }

        private void ResolveOuterWall(MotStimulusBallView ball)
        {
            var outerRadius = _config.itemConfig.circularFieldDiameter / 2f - _config.itemConfig.dotsDistance;
            
            // The outer radius already subtracts dotsDistance, so the ball centre is kept that far
            // inside the rim.
            if (ball.Position.magnitude >= outerRadius)
            {
                // The inward normal points from the ball toward the arena centre.
                var normal = -ball.Position.normalized;
                ball.ReflectOffWall(normal);

                // Placed 0.1 units inside the limit so the next step does not count the same
                // contact as a new hit.
                ball.SetPosition(ball.Position.normalized * (outerRadius - 0.1f));
            }
        }

        private void ResolveInnerObstacle(MotStimulusBallView ball)
        {
            var pos       = ball.Position;
            // Same inner limit as spawning: the obstacle radius plus dotsDistance.
            var innerRadius = _config.itemConfig.innerCircularFieldDiameter / 2f + _config.itemConfig.dotsDistance;

            if (pos.magnitude <= innerRadius)
            {
                // Push ball outward along radial normal.
                var normal = pos.normalized;

                ball.ReflectOffWall(normal);
                // Placed 0.1 units outside the limit for the same reason as at the outer wall.
                ball.SetPosition(normal * (innerRadius + 0.1f));
            }
        }
        
        private void ResolveBallCollision(MotStimulusBallView a, MotStimulusBallView b)
        {
            var delta = b.Position - a.Position;
            var dist  = delta.magnitude;
            // Balls collide when their centres come closer than dotsDistance.
            var minDist = _config.itemConfig.dotsDistance;

            // A zero distance is skipped because coincident centres have no direction to separate
            // along.
            if (dist < minDist && dist > 0f)
            {
                // The normal points from a to b, so a reflects off −normal and b off normal.
                var normal = delta.normalized;

                a.ReflectOffBall(-normal);
                b.ReflectOffBall(normal);

                // Each ball moves half the overlap apart; for example, minDist 20 at distance 14
                // pushes each ball 3 units.
                var overlap = minDist - dist;
                a.SetPosition(a.Position - normal * (overlap / 2f));
                b.SetPosition(b.Position + normal * (overlap / 2f));
            }
        }
        #endregion
    }
}
