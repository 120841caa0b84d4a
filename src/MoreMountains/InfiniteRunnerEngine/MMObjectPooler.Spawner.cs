/*
 * Takes an object from the MMObjectPooler on the same GameObject, gives it a random scale and
 * rotation within the configured ranges, places it at the given position and activates it. Spawn
 * returns null if the game is not in progress (when onlySpawnWhileGameInProgress is set), during
 * the initial delay, when spawning is off, or when the pool yields nothing. Awake must run before
 * Spawn, since it caches the pooler and the start time the delay is measured from.
 */
using System;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{
    [RequireComponent(typeof(MMObjectPooler))]
    public class Spawner : MonoBehaviour
    {
        [FormerlySerializedAs("MinimumSize")]
        [Header("Size")]
        [SerializeField] private Vector3 minimumSize = new Vector3(1f, 1f, 1f);
        [FormerlySerializedAs("MaximumSize")] 
        [SerializeField] private Vector3 maximumSize = new Vector3(1f, 1f, 1f);
        /// <summary>
        /// When true, only the x components of minimumSize and maximumSize are used, and the one
        /// value drawn is applied to all three axes.
        /// </summary>
        [FormerlySerializedAs("PreserveRatio")] 
        [SerializeField] private bool preserveRatio;

        [FormerlySerializedAs("MinimumRotation")]
        [Space(10f)]
        [Header("Rotation")]
        [SerializeField] private Vector3 minimumRotation;
        [FormerlySerializedAs("MaximumRotation")]
        [SerializeField] private Vector3 maximumRotation;
        
        [FormerlySerializedAs("Spawning")]
        [Space(10f)]
        [Header("When can it spawn?")]
        [SerializeField] private bool spawning = true;
        /// <summary>
        /// Seconds after Awake during which Spawn returns null.
        /// </summary>
        [FormerlySerializedAs("InitialDelay")] 
        [SerializeField] private float initialDelay;
        [FormerlySerializedAs("OnlySpawnWhileGameInProgress")] 
        [SerializeField] protected bool onlySpawnWhileGameInProgress = true;
        
        protected MMObjectPooler objectPooler;
        protected float startTime;

        protected virtual void Awake()
        {
            objectPooler = GetComponent<MMObjectPooler>();
            startTime = Time.time;
        }

        protected virtual GameObject Spawn(Vector3 spawnPosition, bool triggerObjectActivation = true)
        {
            if ((onlySpawnWhileGameInProgress) && (MMSingleton<GameManager>.Instance.Status != GameManager.GameStatus.GameInProgress))
            {
                return null;
            }
            
            // For example, with initialDelay 2 and Awake at time 10, a call at time 11.5 gives 1.5
            // < 2 and returns null; calls from time 12 go on.
            if (((Time.time - startTime) < initialDelay) || !spawning)
            {
                return null;
            }

            // we get the object to spawn
            GameObject nextGameObject = objectPooler.GetPooledGameObject();            
            if (nextGameObject == null) 
            { 
                return null; 
            }
            // we set its size
            Vector3 scale = preserveRatio
                ? Vector3.one * UnityEngine.Random.Range(minimumSize.x, maximumSize.x)
                : new Vector3(UnityEngine.Random.Range(minimumSize.x, maximumSize.x),
                              UnityEngine.Random.Range(minimumSize.y, maximumSize.y),
                              UnityEngine.Random.Range(minimumSize.z, maximumSize.z));
            // With preserveRatio, min x 1 and max x 3, a draw of 2 gives scale (2, 2, 2). The
            // scale is set before the component check below, so an object without MMPoolableObject
            // is still rescaled before the exception.
            nextGameObject.transform.localScale = scale;
            
            // we set its position
            MMPoolableObject nextPoolableObject;
            // An object lacking MMPoolableObject throws an exception naming this spawner instead
            // of returning null.
            if (!nextGameObject.TryGetComponent<MMPoolableObject>(out nextPoolableObject))
            {
                throw new Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
            }
            nextGameObject.transform.position = spawnPosition;
            // Each axis angle, in degrees, is drawn on its own between minimumRotation and
            // maximumRotation.
            nextGameObject.transform.eulerAngles = new Vector3(
                UnityEngine.Random.Range(minimumRotation.x, maximumRotation.x),
                UnityEngine.Random.Range(minimumRotation.y, maximumRotation.y),
                UnityEngine.Random.Range(minimumRotation.z, maximumRotation.z)
            );

            // we activate the object
            nextGameObject.gameObject.SetActive(true);

            // When false, the object is active but neither the spawn-complete trigger nor child
            // reactivation runs.
            if (triggerObjectActivation)
            {
                nextPoolableObject.TriggerOnSpawnComplete();

                // Only direct children are visited, so deeper ReactivateOnSpawn components are not
                // reactivated.
                foreach (Transform child in nextGameObject.transform)
                {
                    ReactivateOnSpawn reactivateOnSpawn;
                    if (child.gameObject.TryGetComponent<ReactivateOnSpawn>(out reactivateOnSpawn))
                    {
                        reactivateOnSpawn.Reactivate();
                    }
                }
            }
            return nextGameObject;
        }
    }
}
