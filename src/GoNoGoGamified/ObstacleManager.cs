/*
 * Spawns a row of obstacles for each navigation stimulus of a trial, then judges the player's lane
 * and level when the row's response window ends. Setup binds the player, assets, lane width and
 * speed. DispatchObstacleWaves starts one coroutine for each stimulus not yet handled, and keeps
 * it in activeRoutines by stimulus Index. Each coroutine waits for the stimulus appear time,
 * measured against cumulativeTime, spawns the obstacles, waits the response duration, writes a
 * GoNoGoNavResponse to Response and then removes itself. Every timer here stops while paused.
 * ClearAllState stops all waves and returns the manager to its starting state between runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters;
using RALNOFEN.Utility;
using CoreTutorial;
using GoNoGo;
using UnityEngine;

namespace GoNoGoGamified
{
    public class ObstacleManager : MonoBehaviour
    {
        [SerializeField] private float spawnY = -2.5f;
        /// <summary>
        /// SpawnObstacle gives each obstacle an extra -despawnZ / speed seconds beyond its response
        /// window. With despawnZ -30 at speed 35, that is about 0.86 s.
        /// </summary>
        [SerializeField] private float despawnZ = -30;

        [SerializeField] private GeneralTutorialSceneObjectSource tutorialSceneObjectSource;
        /// <summary>
        /// Sorted by stimulus Index, so TryGetActiveNavStim can take the lowest key as the current
        /// wave. Adding a second routine with the same Index throws.
        /// </summary>
        private SortedList<int, ActiveNavRoutine> activeRoutines = new();

        /// <summary>
        /// Holds only the latest judged wave; each finished wave overwrites it, and ClearResponse
        /// resets it to null.
        /// </summary>
        public GoNoGoNavResponse Response { get; private set; }

        [SerializeField] private Transform container;

        private Player player;

        private GoNoGoEnvironmentAsset environmentAsset;
        private GoNoGoGameSoundAsset soundAsset;
        private float laneWidth;
        private float speed;

        private bool isPaused;
        /// <summary>
        /// Unpaused seconds since Setup or ClearAllState. It is the clock that stimulus AppearTime
        /// values are compared against.
        /// </summary>
        private float cumulativeTime;

        private List<GoNoGoNavigationStimulus> sharedNavStims;
        /// <summary>
        /// Counts the shared stimuli already dispatched, so a later DispatchObstacleWaves call
        /// starts only entries appended since the last call.
        /// </summary>
        private int totalNumHandled;

        /// <summary>
        /// Resets the clock but leaves isPaused, totalNumHandled and any running waves as they are.
        /// </summary>
        public void Setup(Player player, GoNoGoEnvironmentAsset envAsset, GoNoGoGameSoundAsset soundAsset, float laneWidth, float speed) 
        {
            this.player = player;
            environmentAsset = envAsset;
            this.soundAsset = soundAsset;
            this.laneWidth = laneWidth;
            this.speed = speed;
            cumulativeTime = 0;
        }

        private void Update()
        {
            if(!isPaused)
                cumulativeTime += Time.deltaTime;
        }

        // Reset the state of obstacle manager to initial state but keep bindings to objects we don't want to rebind yet
        public void ClearAllState()
        {
            player = null;
            environmentAsset = null;
            soundAsset = null;
            laneWidth = 0;
            speed = 0;
            
            cumulativeTime = 0;
            isPaused = false;
            sharedNavStims = null;
            totalNumHandled = 0;
            
            // Stops the routines before clearing Response, so no stopped wave can write a result
            // after the reset.
            ClearActiveNavRoutines();
            ClearResponse();
        }

        private void ClearActiveNavRoutines()
        {
            foreach (var routine in activeRoutines.Values)
            {
                // A stopped routine never reaches its own Remove call, so the list is cleared
                // below. SpawnedObstacles is still null for a wave that had not yet appeared.
                StopCoroutine(routine.Coroutine);
                if (routine.SpawnedObstacles != null)
                {
                    foreach (var obs in routine.SpawnedObstacles)
                    {
                        Destroy(obs.gameObject);
                    }
                }
            }
            activeRoutines.Clear();
        }
        
        // Clear the response result
        public void ClearResponse()
        {
            Response = null;
        }

        public void DispatchObstacleWaves(GoNoGoTaskResponseViewConfig trialConfig)
        {
            // Keeps the trial's list itself rather than a copy, and the loop re-reads Count on
            // each pass.
            sharedNavStims = trialConfig.ItemConfig.Trial.SharedNavStimuli;
            while (totalNumHandled < sharedNavStims.Count)  // allows for us to add more while sequence is in play.
            {
                var activeRoutine = new ActiveNavRoutine()
                {
                    NavStim = sharedNavStims[totalNumHandled],
                };
                // Must be added before StartCoroutine. When both the appear delay and the response
                // duration are zero or less, the routine has no yield and runs straight through to
                // its Remove inside StartCoroutine.
                activeRoutines.Add(activeRoutine.NavStim.Index, activeRoutine);
                activeRoutine.Coroutine = StartCoroutine(AnimateObstacleWave(activeRoutine, cumulativeTime));
                totalNumHandled++;
            }
        }

        private IEnumerator AnimateObstacleWave(ActiveNavRoutine navRoutine, float currentTime)
        {
            var navStim = navRoutine.NavStim;

            // The delay is measured from the clock value at dispatch. For example, AppearTime 5 at
            // clock 3.2 waits 1.8 unpaused seconds. At clock 5.5, the delay is -0.5 and a 2 s
            // response window shrinks to 1.5 s, so the judging deadline stays at AppearTime plus
            // ResponseDuration.
            var appearDelay = navStim.AppearTime - currentTime;
            var responseDuration = navStim.ResponseDuration;
            
            if (appearDelay > 0)
            {
                yield return StartCoroutine(WaitCoroutine(appearDelay));
            }
            else
            {
                // If for some reason we need to spawn the obstacle in the middle of this, adjust response duration appropriately
                // NOTE: This should not happen because correct design of the sequence will not leave you idle.
                responseDuration += appearDelay;
            }

            var correctLevel = CalcCorrectLevel(navStim);
            var correctLane = navStim.EndLane;
            var obstacles = SpawnObstacles(correctLane,
                                           correctLevel,
                                           responseDuration,
                                           navStim.NumLanes,
                                           navStim.Discriminability.MaxWallWidth,
                                           navStim.Discriminability.LowDiscriminabilityObstacleChance);
            navRoutine.SpawnedObstacles = obstacles;

            // Stamped after the obstacles are spawned, so it marks when the wave appeared.
            var appearTimeEpoch = Epoch.Time;
            
            // A window of zero or less judges the player on the same frame as the spawn.
            if (responseDuration > 0)
            {
                yield return StartCoroutine(WaitCoroutine(responseDuration));
            }
            
            // Check correctness
            if (player.Lane == correctLane && player.Level == correctLevel)
            {
                Response = new GoNoGoNavResponse()
                {
                    Index = navStim.Index,
                    Directions = navStim.Directions.ToList(), // MAKE NEW REFERENCE! Do not want changing nav stim to change the response down the line.
                    AppearTimeEpoch = appearTimeEpoch, 
                    ResponseTimeEpoch = Epoch.Time
                };
            } 
            else
            {
                // If there is an obstacle is in the player's way, player crashed, bump obstacles.
                var reportedDirections = new List<GoNoGoDirection>();

                // Reports net displacement from the start lane, not the moves actually made. For
                // example, StartLane 1 and player lane -1 give -2, so the report is Left, Left,
                // followed by Up if the player is mid-jump.
                var reportedLane = player.Lane - navStim.StartLane;
                if (reportedLane < 0)
                {
                    reportedDirections.AddRange(Enumerable.Repeat(GoNoGoDirection.Left, -reportedLane));
                } 
                else if (reportedLane > 0)
                {
                    reportedDirections.AddRange(Enumerable.Repeat(GoNoGoDirection.Right, reportedLane));
                }

                if (player.Level == GoNoGoLevel.High)
                {
                    reportedDirections.Add(GoNoGoDirection.Up);
                }
                else if (player.Level == GoNoGoLevel.Low)
                {
                    reportedDirections.Add(GoNoGoDirection.Down);
                }
                
                Response = new GoNoGoNavResponse()
                {
                    Index = navStim.Index,
                    Directions = reportedDirections,
                    AppearTimeEpoch = appearTimeEpoch,
                    ResponseTimeEpoch = Epoch.Time
                };
                
                foreach (var obstacle in obstacles)
                {
                    // An obstacle covers lanes Lane up to Lane + Width - 1. For example, Lane -1
                    // with Width 3 covers -1, 0 and 1, so only obstacles spanning the player's
                    // lane are bumped.
                    if (player.Lane >= obstacle.Lane && player.Lane < obstacle.Lane + obstacle.Width)
                    {
                        obstacle.Bump(true);
                    }
                }
                soundAsset.PlayOneShotAudio(soundAsset.crash, soundAsset.crashVolume);
            }

            // Removing by Index ends this wave's entry, so TryGetActiveNavStim moves on to the
            // next lowest Index.
            if (!activeRoutines.Remove(navStim.Index))
            {
                Debug.LogError("Something went wrong with obstacle manager, could not remove nav routine!");
            }
        }

        /// <summary>
        /// Left and Right are ignored, and the last Up or Down in the list wins. For example, Left,
        /// Up gives High, and a list with neither gives Normal.
        /// </summary>
        private GoNoGoLevel CalcCorrectLevel(GoNoGoNavigationStimulus navStim)
        {
            GoNoGoLevel lvl = GoNoGoLevel.Normal;
            foreach (var direction in navStim.Directions)
            {
                switch (direction)
                {
                case GoNoGoDirection.Up:
                    lvl = GoNoGoLevel.High;
                    break;
                case GoNoGoDirection.Down:
                    lvl = GoNoGoLevel.Low;
                    break;
                }
            }

            return lvl;
        }

        /// <summary>
        /// Builds a row across lanes -2 to 2. Lanes outside the stimulus bounds get single
        /// out-of-bounds blocks, the in-bounds lanes on each side of the correct lane are filled
        /// with walls, and the correct lane is left open unless a jump or duck is needed. For
        /// example, with bounds -1 and 1, correct lane 1 and max width 2, this spawns blocks at -2
        /// and 2, one width-2 wall at -1, and nothing in lane 1 when the level is Normal.
        /// </summary>
        private List<Obstacle> SpawnObstacles(int correctLane, GoNoGoLevel correctLevel, float responseDuration, int numLanes, int maxWallWidth, float lowDiscriminabilityChance)
        {
            // Determine lane bounds
            var laneBounds = GoNoGoNavigationStimulus.CalcLaneBounds(numLanes);
            var leftLaneBound = laneBounds.Item1;
            var rightLaneBound = laneBounds.Item2;

            var leftWidth = correctLane - leftLaneBound;
            var rightWidth = rightLaneBound - correctLane;
            var spawnLane = leftLaneBound;
            
            var spawnedObstacles = new List<Obstacle>();

            // Left out of bounds
            for (var i = -2; i < leftLaneBound; i++)
            {
                var lowDiscriminability = UnityEngine.Random.value < lowDiscriminabilityChance;
                spawnedObstacles.Add(SpawnObstacle(i, 1, GoNoGoLevel.Normal, responseDuration, lowDiscriminability, true));
            }
            
            // In bounds left of correct lane
            foreach (var width in DivideLaneWidth(leftWidth, maxWallWidth))
            {
                var lowDiscriminability = UnityEngine.Random.value < lowDiscriminabilityChance;
                spawnedObstacles.Add(SpawnObstacle(spawnLane, width, GoNoGoLevel.Normal, responseDuration, lowDiscriminability, false));
                spawnLane = spawnLane + width;
            }

            // Correct lane
            if (correctLevel != GoNoGoLevel.Normal)
            {
                var correctLowDiscriminability = UnityEngine.Random.value < lowDiscriminabilityChance;
                spawnedObstacles.Add(SpawnObstacle(correctLane, 1, correctLevel, responseDuration, correctLowDiscriminability, false));
            }
            // After the left walls, spawnLane equals correctLane, so this steps past the correct
            // lane whether or not an obstacle was placed there.
            spawnLane = spawnLane + 1;

            // In bounds right of correct lane
            foreach (var width in DivideLaneWidth(rightWidth, maxWallWidth))
            {
                var lowDiscriminability = UnityEngine.Random.value < lowDiscriminabilityChance;
                spawnedObstacles.Add(SpawnObstacle(spawnLane, width, GoNoGoLevel.Normal, responseDuration, lowDiscriminability, false));
                spawnLane = spawnLane + width;
            }
            
            // Right out of bounds
            for (var i = rightLaneBound + 1; i <= 2; i++)
            {
                var lowDiscriminability = UnityEngine.Random.value < lowDiscriminabilityChance;
                spawnedObstacles.Add(SpawnObstacle(i, 1, GoNoGoLevel.Normal, responseDuration, lowDiscriminability, true));
            }

            return spawnedObstacles;
        }

        /// <summary>
        /// Cuts the width greedily into pieces of maxWallWidth, with the remainder last, then
        /// shuffles them so the smaller piece can land anywhere. For example, 5 with max 2 gives 2,
        /// 2 and 1 in random order. Clamping the max to at least 1 keeps the loop finite, and a
        /// width of zero or less gives an empty list.
        /// </summary>
        private List<int> DivideLaneWidth(int width, int maxWallWidth)
        {
            maxWallWidth = Mathf.Max(1, maxWallWidth);
            var splits = new List<int>();
            while (width > 0)
            {
                var splitWidth = Mathf.Min(maxWallWidth, width);
                splits.Add(splitWidth);
                width -= splitWidth;
            }
            splits.Shuffle();

            return splits;
        }

        private Obstacle SpawnObstacle(int leftLane, int width, GoNoGoLevel level, float timeout, bool lowDiscriminability, bool outOfBounds)
        {
            
            // Centres the obstacle over the lanes it spans. For example, left lane -1 with width 2
            // gives x = -0.5 × laneWidth.
            var xPos = (leftLane + (width - 1) / 2f) * laneWidth;
            Obstacle prefab;
            if (outOfBounds)
            {
                prefab = environmentAsset.GetOutOfBoundsObstaclePrefab(lowDiscriminability);
            } 
            else
            {
                switch (level)
                {
                case GoNoGoLevel.Low:
                    prefab = environmentAsset.GetDuckObstaclePrefab(lowDiscriminability);
                    break;
                case GoNoGoLevel.High:
                    prefab = environmentAsset.GetJumpObstaclePrefab(lowDiscriminability);
                    break;
                default:
                    prefab = environmentAsset.GetObstaclePrefab(width, lowDiscriminability);
                    break;
                }
            }
    
            // The spawn distance is speed times the response window, for example 35 × 2 s = 70
            // units.
            var zPos = (speed * timeout);
            var despawnTimeout = timeout + (-despawnZ) / speed;

            var obs = Instantiate(prefab,
                                  new Vector3(xPos, spawnY, zPos),
                                  Quaternion.identity,
                                  container);
            
            obs.Setup(leftLane, width, speed, despawnTimeout, () => isPaused, tutorialSceneObjectSource);
            // Only obstacles whose left edge is lane 0 are passed to the tutorial source, under
            // the key "Obstacle".
            if (leftLane == 0)
            {
                tutorialSceneObjectSource.SetEntry("Obstacle", obs.gameObject, true);
            }
            return obs;
        }

        /// <summary>
        /// Returns the stimulus with the smallest Index among waves still running, including waves
        /// still waiting to appear.
        /// </summary>
        public bool TryGetActiveNavStim(out GoNoGoNavigationStimulus navStim)
        {
            if (activeRoutines.Count == 0)
            {
                navStim = null;
                return false;
            }
            navStim = activeRoutines[activeRoutines.Keys[0]].NavStim;
            return true;
        }

        public void Pause(bool b)
        {
            isPaused = b;
        }

        /// <summary>
        /// Counts only frame time that passes while not paused, so pausing stretches the wait by
        /// the paused duration.
        /// </summary>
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
        
        /// <summary>
        /// SpawnedObstacles stays null until the wave's appear delay has passed and its obstacles
        /// exist.
        /// </summary>
        public class ActiveNavRoutine
        {
            public GoNoGoNavigationStimulus NavStim;
            public Coroutine Coroutine;
            public List<Obstacle> SpawnedObstacles;
        }
    }
}
