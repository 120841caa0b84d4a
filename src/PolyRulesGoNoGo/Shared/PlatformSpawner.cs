/*
 * Builds an endless track out of randomly chosen platform prefabs. Setup lays them out in a grid
 * and Update scrolls them toward the near edge each frame, sending any that pass it to the far
 * end. Setup destroys the existing platforms, then places rows from nearLimit up to farLimit,
 * numLanes wide. Update moves every platform along local z by speed times SpeedMultiplier per
 * second. Once a platform reaches nearLimit, Update spawns a replacement shifted forward by the
 * track length and destroys the old one. Subclasses can react to creation and replacement through
 * the two virtual hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace PolyRulesGoNoGo.Shared
{
    public class PlatformSpawner : MonoBehaviour
    {
        [SerializeField] private GameObject[] platformPrefabs;
        [SerializeField] private float speed = 1;

        [Header("Distance and Scaling")]

        [SerializeField] private Transform platformContainer;
        [SerializeField] private float scale = 1;
        [SerializeField] private int numLanes = 1;
        [SerializeField] private float horizontalSpawnInterval = 10;
        [SerializeField] private float forwardsSpawnInterval = 10;
        [SerializeField] private bool scaleSpawnIntervalWithScale = true;
        [SerializeField] private float nearLimit = -10;
        [SerializeField] private float farLimit = 100;

        [Header("Randomization")]

        [SerializeField] private bool randomizePosition = false;
        [SerializeField] private Vector3 maxRandomPositionDisplacement = Vector3.zero;
        [SerializeField] private bool randomizeRotation = false;
        [SerializeField] private Vector3 maxRandomEulerAngleDisplacement = Vector3.zero;
        [Tooltip("Check this to randomly face the spawned object towards one of the 4 cardinal directions. This will override other rotation randomizations")]
        [FormerlySerializedAs("randomizeOrientation")]
        [SerializeField] private bool faceRandomCardinalDirection = false;

        /// <summary>
        /// Multiplies speed in Update; a value of 0 freezes the track.
        /// </summary>
        public float SpeedMultiplier { get; set; } = 1;
        /// <summary>
        /// Live platforms in slot order. Update replaces entries in place, so an index stays tied
        /// to one slot for the whole run.
        /// </summary>
        private List<GameObject> platforms = new List<GameObject>();

        public void Setup()
        {
            // Clearing first lets Setup be called again for a new run without leaving the old
            // platforms behind.
            for (int i = 0; i < platforms.Count; i++)
            {
                Destroy(platforms[i]);
            }
            platforms.Clear();

            // Rows start at nearLimit and step forward while below farLimit. With limits -10 and
            // 100, an interval of 10 and a scale of 1, rows sit at -10, 0, …, 90, which makes 11
            // rows.
            float spawnPos = nearLimit;
            while (spawnPos < farLimit)
            {
                for (int i = 0; i < numLanes; i++)
                {
                    float horizontalSpawnScale = horizontalSpawnInterval * (scaleSpawnIntervalWithScale ? scale : 1);
                    // Lanes are centered on x = 0. With 3 lanes and a spacing of 10, the offsets
                    // are (0.5 - 1.5) × 10 = -10, then 0, then 10.
                    var placement = new Vector3((i + 0.5f - numLanes / 2f) * horizontalSpawnScale, 0, spawnPos);
                    var platform = SpawnPlatform(placement);
                    platforms.Add(platform);
                    // This hook runs only here, at setup; recycled platforms go through
                    // OnPlatformReplaced instead.
                    OnPlatformCreated(platform);
                }

                float forwardsSpawnScale = forwardsSpawnInterval * (scaleSpawnIntervalWithScale ? scale : 1);
                spawnPos += forwardsSpawnScale;
            }
        }

        /// <summary>
        /// Instantiates the prefab under the container, then sets local position, rotation and
        /// scale. Each jitter axis is drawn uniformly within plus or minus its maximum. The scale
        /// multiplies the prefab's own local scale uniformly rather than replacing it.
        /// </summary>
        private GameObject SpawnPlatform(Vector3 localPosition)
        {
            Vector3 singleAxisScale = scale * Vector3.one;
            // The integer form of Random.Range excludes its maximum, so any index from 0 to Length
            // - 1 can be picked.
            var platform = Instantiate(platformPrefabs[Random.Range(0, platformPrefabs.Length)], Vector3.zero, Quaternion.identity, platformContainer);

            // Randomizing Position and Rotation
            if (randomizePosition)
            {
                localPosition +=
                    new Vector3(
                        Random.Range(-1f, 1f) * maxRandomPositionDisplacement.x,
                        Random.Range(-1f, 1f) * maxRandomPositionDisplacement.y,
                        Random.Range(-1f, 1f) * maxRandomPositionDisplacement.z);
            }

            platform.transform.localPosition = localPosition;

            if (randomizeRotation)
            {
                platform.transform.localRotation = 
                    Quaternion.Euler(
                        new Vector3(
                            Random.Range(-1f, 1f) * maxRandomEulerAngleDisplacement.x,
                            Random.Range(-1f, 1f) * maxRandomEulerAngleDisplacement.y,
                            Random.Range(-1f, 1f) * maxRandomEulerAngleDisplacement.z));
            }

            // Setting Scale
            platform.transform.localScale = new Vector3(platform.transform.localScale.x * singleAxisScale.x,
                platform.transform.localScale.y * singleAxisScale.y, platform.transform.localScale.z * singleAxisScale.z);

            // Runs after the Euler randomization and replaces it with a random quarter turn about
            // the up axis: 0, 90, 180 or 270 degrees.
            if (faceRandomCardinalDirection)
            {
                platform.transform.localRotation =
                    faceRandomCardinalDirection ? Quaternion.AngleAxis(Random.Range(0, 4) * 90, Vector3.up) : Quaternion.identity;
            }

            return platform;
        }

        private void Update()
        {
            for (int i = 0; i < platforms.Count; i++)
            {
                var localPosition = platforms[i].transform.localPosition;
                // Scaled by frame time: a speed of 1 with a multiplier of 2 moves a platform 1
                // unit in 0.5 s.
                localPosition.z -= speed * SpeedMultiplier * Time.deltaTime;
                // A platform is recycled once its z is at or below nearLimit.
                if (localPosition.z > nearLimit)
                {
                    platforms[i].transform.localPosition = localPosition;
                }
                else
                {
                    var temp = platforms[i];
                    // Adding the track length keeps the spacing and the lane. With limits -10 and
                    // 100, a platform at z = -10.2 reappears at 99.8, carrying the overshoot over.
                    platforms[i] = SpawnPlatform(localPosition + (farLimit - nearLimit) * Vector3.forward);
                    // The old object is destroyed only after its slot has been refilled, so the
                    // list never holds a gap.
                    Destroy(temp.gameObject);
                    // The hook receives the slot index, so subclasses can track per-slot state.
                    OnPlatformReplaced(i, platforms[i]);
                }
            }
        }

        /// <summary>
        /// Called when platforms are created. This is only called when all platforms are created at the start of a game during setup.
        /// </summary>
        protected virtual void OnPlatformCreated(GameObject platform)
        {
        }

        /// <summary>
        /// When a platform goes to far it is replaced with a new one and OnPlatformReplaced is called with the platform index of the replaced platform and the object that was used to replace it.
        /// </summary>
        protected virtual void OnPlatformReplaced(int i, GameObject newPlatform)
        {
        }
    }
}
