/*
 * A ScriptableObject that pairs an environment prefab and a player model name with two sets of
 * obstacle prefabs, normal and low-discriminability. Each getter picks a set by the
 * lowDiscriminability flag, takes that set's array for the requested obstacle kind, and returns a
 * random element from it. When low discriminability is requested but its array is null or empty,
 * the getter uses the normal array of the same kind instead. The normal set has no such fallback.
 */
using System;
using PolyRulesGoNoGo.Shared;
using UnityEngine;

namespace GoNoGoGamified
{
    // Assigns an environment and its set of Prefabs to a GoNoGo level
    [CreateAssetMenu(fileName = "GoNoGoEnvironmentAsset", menuName = "Game Assets/GoNoGo/Environment Asset", order = 1)]
    public class GoNoGoEnvironmentAsset : ScriptableObject
    {
        [SerializeField] public GameEnvironment environmentPrefab;
        [SerializeField] public string playerModelName;

        [SerializeField] public ObstaclePrefabSet normalObstacles;
        [SerializeField] public ObstaclePrefabSet lowDiscriminabilityObstacles;

        /// <summary>
        /// Holds one prefab array per obstacle kind: lane widths one to four, plus jump, duck and
        /// out-of-bounds obstacles.
        /// </summary>
        [Serializable]
        public struct ObstaclePrefabSet
        {
            [SerializeField] public Obstacle[] obstaclePrefabs1Lane;
            [SerializeField] public Obstacle[] obstaclePrefabs2Lane;
            [SerializeField] public Obstacle[] obstaclePrefabs3Lane;
            [SerializeField] public Obstacle[] obstaclePrefabs4Lane;
            [SerializeField] public Obstacle[] jumpObstaclePrefabs;
            [SerializeField] public Obstacle[] duckObstaclePrefabs;
            [SerializeField] public Obstacle[] outOfBoundsObstaclePrefab;
        }
        
        /// <summary>
        /// The width selects the lane array; any width outside 1 to 4, including zero or negative
        /// values, uses the one-lane arrays.
        /// </summary>
        public Obstacle GetObstaclePrefab(int width, bool lowDiscriminability)
        {
            var obstacleSet = lowDiscriminability ? lowDiscriminabilityObstacles : normalObstacles;
            Obstacle[] obstaclePrefabs, backupObstaclePrefabs;
            switch (width)
            {
                case 1: obstaclePrefabs = obstacleSet.obstaclePrefabs1Lane;
                    // The backup always comes from the normal set at the same width, so a fallback
                    // never changes the obstacle's lane width.
                    backupObstaclePrefabs = normalObstacles.obstaclePrefabs1Lane;
                    break;
                case 2: obstaclePrefabs = obstacleSet.obstaclePrefabs2Lane;
                    backupObstaclePrefabs = normalObstacles.obstaclePrefabs2Lane;
                    break;
                case 3: obstaclePrefabs = obstacleSet.obstaclePrefabs3Lane;
                    backupObstaclePrefabs = normalObstacles.obstaclePrefabs3Lane;
                    break;
                case 4: obstaclePrefabs = obstacleSet.obstaclePrefabs4Lane;
                    backupObstaclePrefabs = normalObstacles.obstaclePrefabs4Lane;
                    break;
                default:
                    obstaclePrefabs = obstacleSet.obstaclePrefabs1Lane;
                    backupObstaclePrefabs = normalObstacles.obstaclePrefabs1Lane;
                    break;
            }

            // Use normal obstacles for low discriminability if we haven't uploaded a low discriminability yet
            if (lowDiscriminability)
            {
                if (obstaclePrefabs == null || obstaclePrefabs.Length == 0)
                    obstaclePrefabs = backupObstaclePrefabs;
            }

            // The integer overload of Random.Range excludes its upper bound, so with Length 3 the
            // index is 0, 1 or 2. The chosen array therefore needs at least one element.
            return obstaclePrefabs[UnityEngine.Random.Range(0, obstaclePrefabs.Length)];
        }

        public Obstacle GetJumpObstaclePrefab(bool lowDiscriminability)
        {
            // Same set selection as the lane getter, but with no width switch.
            var obstacleSet = lowDiscriminability ? lowDiscriminabilityObstacles : normalObstacles;
            var obstaclePrefabs = obstacleSet.jumpObstaclePrefabs;

            // Use normal obstacles for low discriminability if we haven't uploaded a low discriminability yet
            if (lowDiscriminability)
            {
                if (obstaclePrefabs == null || obstaclePrefabs.Length == 0)
                    obstaclePrefabs = normalObstacles.jumpObstaclePrefabs;
            }

            // As above, the index range is 0 to Length minus one, so the final array must be
            // non-empty.
            return obstaclePrefabs[UnityEngine.Random.Range(0, obstaclePrefabs.Length)];
        }

        public Obstacle GetDuckObstaclePrefab(bool lowDiscriminability)
        {
            var obstacleSet = lowDiscriminability ? lowDiscriminabilityObstacles : normalObstacles;
            var obstaclePrefabs = obstacleSet.duckObstaclePrefabs;

            // Use normal obstacles for low discriminability if we haven't uploaded a low discriminability yet
            if (lowDiscriminability)
            {
                if (obstaclePrefabs == null || obstaclePrefabs.Length == 0)
                    obstaclePrefabs = normalObstacles.duckObstaclePrefabs;
            }

            // Requires a non-empty duck array after the fallback.
            return obstaclePrefabs[UnityEngine.Random.Range(0, obstaclePrefabs.Length)];
        }

        public Obstacle GetOutOfBoundsObstaclePrefab(bool lowDiscriminability)
        {
            var obstacleSet = lowDiscriminability ? lowDiscriminabilityObstacles : normalObstacles;
            var obstaclePrefabs = obstacleSet.outOfBoundsObstaclePrefab;

            // Use normal obstacles for low discriminability if we haven't uploaded a low discriminability yet
            if (lowDiscriminability)
            {
                if (obstaclePrefabs == null || obstaclePrefabs.Length == 0)
                    obstaclePrefabs = normalObstacles.outOfBoundsObstaclePrefab;
            }

            // Requires a non-empty out-of-bounds array after the fallback.
            return obstaclePrefabs[UnityEngine.Random.Range(0, obstaclePrefabs.Length)];
        }
    };


};
