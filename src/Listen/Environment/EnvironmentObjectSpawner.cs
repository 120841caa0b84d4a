/*
 * Places pooled environment objects on ground vertices without letting them crowd each other.
 * Awake builds a 0–99 table from the prefab weights. Start registers the shared materials and
 * pre-fills a queue per prefab. SpawnEnvironmentObject checks a tile map around the vertex and
 * returns null if any tile there is already claimed. Otherwise it claims a circle of tiles and
 * reuses a pooled object or instantiates a new one. The ground generator clears the tile map for
 * every new strip, and AddToPool puts an object back in its queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.InfiniteRunnerEngine;
using UnityEngine;

namespace Listen.Environment
{
    public class EnvironmentObjectSpawner : MonoBehaviour
    {
        /// <summary>
        /// Weight of the prefab at the same index in prefabs, counted as the number of 0–99 draws
        /// that pick it. Together the weights must cover 0–99, or a draw finds no entry and the
        /// lookup throws.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private List<int> probabilities;
        [HideInInspector]
        [SerializeField]
        private List<EnvironmentObject> prefabs;

        [SerializeField] private SharedMaterialHandler materialHandler;


        [SerializeField] private Transform container;
        [SerializeField] private Camera gameCamera;
        
        /// <summary>
        /// Maps each draw value to a prefab. With weights 70 and 30, keys 0–69 give the first
        /// prefab and 70–99 the second.
        /// </summary>
        private Dictionary<int, EnvironmentObject> prefabByProbability;

        /// <summary>
        /// Tile map keyed by (x, z): true means free and false means claimed by a placed object. A
        /// tile with no entry counts as free.
        /// </summary>
        private Dictionary<Vector2, bool> validEnvironmentPositions;

        /// <summary>
        /// Inactive objects per prefab, keyed by the prefab's ToString, which for a Unity object
        /// includes its name. Instances are renamed to the prefab name so that their ToString gives
        /// the same key.
        /// </summary>
        private Dictionary<string, Queue<EnvironmentObject>> pool;
        
        private void Awake()
        {
            InitializeDictionary();
            validEnvironmentPositions = new Dictionary<Vector2, bool>();
        }

        private void Start()
        {
            foreach (var envObj in prefabs.Where(envObj => envObj.GetSharedMaterial() != null))
            {
                materialHandler.AddMaterialForPrefab(envObj);
            }

            // Pre-warms the pools with 100 objects, each drawn by weight. They move along negative
            // z at speed 10 and stay inactive until spawned.
            for (int i = 0; i < 100; i++)
            {
                int probability = UnityEngine.Random.Range(0, 100);
                var env = prefabByProbability[probability];
                var instantiatedObj = Instantiate(env, container);
                var movingObject = (MovingObject)instantiatedObj.gameObject.AddComponent(typeof(MovingObject));
                movingObject.SetDirection(new Vector3(0, 0, -1));
                movingObject.SetSpeed(10);
                // Drops the "(Clone)" suffix Unity adds, so that ToString matches the pool key.
                instantiatedObj.name = env.name;
                instantiatedObj.Initialize(0, materialHandler.GetMaterial(env),this, gameCamera);
                pool[env.ToString()].Enqueue(instantiatedObj);
                instantiatedObj.gameObject.SetActive(false);
            }
        }

        // Vector position of each of the vertex triangles of the mesh
        public EnvironmentObject SpawnEnvironmentObject(Vector3 vertexPos, float stepSize)
        {
            var vect2Pos = new Vector2(vertexPos.x, vertexPos.z);
            // A vertex seen for the first time is marked free, so it cannot block itself. A vertex
            // already claimed stays false and blocks the scan below.
            if (!validEnvironmentPositions.ContainsKey(vect2Pos))
            {
                SetEnvironmentTile(vect2Pos, true);
            }
            var probability = UnityEngine.Random.Range(0, 100);
            
            
            var deadZone = prefabByProbability[probability].GetDeadZoneDistance();
            // The clearance is at least one grid step, so the scan always reaches the neighbouring
            // tiles.
            if (deadZone < stepSize)
            {
                deadZone = stepSize;
            }
            var affectedTiles = new List<Vector2>();
            var isBlocked = false;
            // Scans a square of side 2 * deadZone and stops at the first claimed tile. With
            // deadZone 1 and step 0.5 that is a 5x5 grid. Tiles are keyed by grid index times the
            // step, as the ground computes its vertices.
            var steps = Mathf.FloorToInt(deadZone / stepSize);
            var vertexZi = Mathf.RoundToInt(vertexPos.z / stepSize);
            var vertexXi = Mathf.RoundToInt(vertexPos.x / stepSize);
            for (int zi = vertexZi - steps; zi <= vertexZi + steps && !isBlocked; zi++)
            {
                var i = zi * stepSize;
                for (int xi = vertexXi - steps; xi <= vertexXi + steps && !isBlocked; xi++)
                {
                    var j = xi * stepSize;
                    var newPos = new Vector2(j, i);
                    if (validEnvironmentPositions.TryGetValue(newPos, out var value) && !value)
                    {
                        isBlocked = true;
                    }
                    // Only tiles within deadZone of the vertex are claimed. In the 5x5 case that
                    // is 13 of 25 tiles: the centre, eight on the axes and the four diagonal
                    // neighbours.
                    if (Vector2.Distance(newPos, vect2Pos) <= deadZone) 
                    { 
                        affectedTiles.Add(newPos); 
                    } 
                }
            }

            // Once a tile blocks, the loops stop early and the partial tile list is dropped.
            // Nothing is claimed and null is returned.
            if (!isBlocked)
            {
                foreach (var pos in affectedTiles)
                {
                    SetEnvironmentTile(pos, false);
                }
                
                var envObjectKey = prefabByProbability[probability];
                EnvironmentObject environmentObj; 
                // Pooled objects already got their MovingObject when they were made, so only the
                // position and active state are set here.
                if (pool[envObjectKey.ToString()].Count > 0)
                {
                    environmentObj = pool[envObjectKey.ToString()].Dequeue();
                    environmentObj.transform.position = vertexPos;
                    environmentObj.gameObject.SetActive(true);
                }
                else
                {
                    environmentObj = Instantiate(prefabByProbability[probability], container);
                    environmentObj.transform.position = vertexPos;
                    var movingObject = (MovingObject)environmentObj.gameObject.AddComponent(typeof(MovingObject));
                    movingObject.SetDirection(new Vector3(0, 0, -1));
                    movingObject.SetSpeed(10);
                    environmentObj.name = envObjectKey.name;
                }
                // Both paths end in Initialize with the level's current environment change
                // parameter, while the pre-warmed objects were initialized with 0.
                var environmentChangeParam = LevelManager.Instance.GetEnvironmentChangeParam();
                environmentObj.Initialize(environmentChangeParam, materialHandler.GetMaterial(envObjectKey),this, gameCamera);
                return environmentObj;
            }

            return null;
        }

        private void SetEnvironmentTile(Vector2 key, bool value)
        {
            if (validEnvironmentPositions.ContainsKey(key))
            {
                validEnvironmentPositions[key] = value;
            }
            else
            {
                validEnvironmentPositions.Add(key, value);
            }
        }

        private void InitializeDictionary()
        {
            prefabByProbability = new Dictionary<int, EnvironmentObject>();
            var startingIndex = 0;
            for (int i = 0; i < probabilities.Count; i++)
            {
                for (int j = startingIndex; j < startingIndex + probabilities[i]; j++)
                {
                    prefabByProbability.Add(j, prefabs[i]);
                }
                startingIndex += probabilities[i];
            }

            pool = new Dictionary<string, Queue<EnvironmentObject>>();
            foreach (EnvironmentObject environmentObject in prefabs)
            {
                // Add throws on a repeated key, so every prefab needs a distinct ToString.
                pool.Add(environmentObject.ToString(), new Queue<EnvironmentObject>());
            }
        }

        public bool IsEnvironmentPosition(Vector3 vertexPos)
        {
            if (validEnvironmentPositions.TryGetValue(new Vector2(vertexPos.x, vertexPos.z), out var val))
            {
                return val;
            }

            return true;

        }

        public void AddToPool(EnvironmentObject objectToAdd)
        {
            pool[objectToAdd.ToString()].Enqueue(objectToAdd);
        }

        /// <summary>
        /// Forgets every claim, so later spawns are checked only against tiles claimed after this
        /// call.
        /// </summary>
        public void ClearEnvironementTile()
        {
            validEnvironmentPositions.Clear();
        }
    }
}
