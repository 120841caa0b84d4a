/*
 * Builds and scrolls the procedural ground mesh. The buffers hold two strips of vertices. The
 * first GenerateNewStrip fills both strips and builds the index list once. Update calls it again
 * each time the object has moved one strip length from its start. Each later call copies the far
 * strip onto the near one, shifted back one strip length, and regenerates the far strip's heights,
 * colours and environment objects. A score-change event lerps the material's colour through the
 * health gradient.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.InfiniteRunnerEngine;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace Listen.Environment
{
    /**
     *  GroundMeshGenerator Class
     *  Purpose: Procedurely generated our current mesh for the game
     */
    public class GroundMeshGenerator : MonoBehaviour
    {
        
        // References
        [Header("References")]
        [SerializeField]
        private MeshFilter meshFilter;
        [SerializeField]
        private MeshRenderer meshRend;
        [SerializeField]
        private EnvironmentObjectSpawner envObjSpawner;
        private Mesh mesh;
        private Camera mainCam;
        
        // Mesh Init Information
        [Header("Mesh Settings")]
        [SerializeField] private int widthPerStrip = 30;
        [SerializeField] private int lengthPerStrip = 60;
        [Tooltip("Defines how fine the resolution of the mesh is. The higher the resolution, the more vertices that are made. MUST ALWAYS BE AN EVEN VALUE")] [SerializeField] [Range(2, 128)] private int resolution = 4;

        private int startingZ;
        private int numberOfStripsGenerated;
        
        // Used for Perlin Noise
        [Tooltip("Percentage of the perlin noise calculation that we want to use for the Y-Axis")]
        [Header("Perlin Noise Settings")]
        [SerializeField] private float noiseScale = 0.5f;
        [SerializeField] private float maxNoise = 10;
        [SerializeField] private float minNoise = 0;
        
        // Determining the ZONES for a TrackStrip

        [Header("Zones")]
        [Tooltip("The percentage of the width of the mesh that is used as the environment zone. These are areas where environment objects can spawn.")][Range(0f, 1f)][SerializeField] private float environmentZoneWidthPercentage = 0.7f;
        [Tooltip("Represents the percentage we begin an environment zone at from the left. E.G: 20% from left of 0 or 20% from left of player zone ending")][Range(0f, 1f)][SerializeField] private float environmentZonePaddingL = .1f;
        [Tooltip("Represents the percentage we begin an environment zone at from the left. E.G: 20% from left of 0 or 20% from left of player zone ending")][Range(0f, 1f)][SerializeField] private float environmentZonePaddingR = .1f;
        // How far we want our environment zone to slope to
        [SerializeField] private float environmentZoneMaxHeight = 2f;
    
        // Environment Zone configurations
        [FormerlySerializedAs("objectHeighOffset")]
        [SerializeField]
        private float objectHeightOffset = -0.2f;
        [SerializeField]
        private AnimationCurve environmentSlope;
        
        // Placement of objects
        [Header("Environment Object Settings")]
        [Range(0f, 1f)] public float environmentClutter = .075f;

        private float playerZoneStartingX;
        private float playerZoneEndingX;
        
        // Coloring 
        [Header("Texture")]
        [SerializeField] private Gradient groundGradient;
        [SerializeField] private Gradient healthGradient;
        private static readonly int ColorShaderProp = Shader.PropertyToID("_Color");
    
        // Mesh that we need to crate
        private List<Vector3> vertexBuffer;
        /// <summary>
        /// Holds triangle indices, six per grid cell. It is filled only on the first
        /// GenerateNewStrip, and later strips reuse it because the vertex layout does not change.
        /// </summary>
        private List<int> trisBuffer;

        private List<Vector2> uvBuffer;
        private List<Color> meshColors;
        private Vector3 originalPosition;

        /// <summary>
        /// Integer division makes resolution 4 give 1f / 2 = 0.5. Awake forces the value even, and
        /// the range keeps the divisor at least 1.
        /// </summary>
        private float StepSize => 1f / (resolution / 2);

        /// <summary>
        /// With width 30, length 60 and resolution 4, a row has 61 vertices and a strip has 121
        /// rows.
        /// </summary>
        private int NumberOfXVertices => widthPerStrip * (resolution / 2) + 1;
        private int NumberOfZVerticesInStrip => lengthPerStrip * (resolution / 2) + 1;

        private int CurrentLength => numberOfStripsGenerated * lengthPerStrip;

        private void OnEnable()
        {
            GamifiedRunnerTask.ScoreCalculator.onScoreChange += ChangeColor;
            meshFilter.mesh = mesh;
        }

        private void OnDisable()
        {
            GamifiedRunnerTask.ScoreCalculator.onScoreChange -= ChangeColor;
            meshFilter.mesh = null;
        }

        private void Awake()
        {
            // Force re-calc.
            if (resolution % 2 != 0)
            {
                resolution++;
            }
            mainCam = Camera.main;
            mesh = new Mesh();
            // Two strips at default settings hold 61 × 121 × 2 = 14762 vertices. 32-bit indices
            // lift the 65535-vertex limit of 16-bit ones when the settings are raised.
            mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
            meshFilter.mesh = mesh;
            originalPosition = transform.position;

            var numberOfVertices = NumberOfXVertices * NumberOfZVerticesInStrip * 2;
            
            // This is an index count, not a triangle count: 60 × 120 cells per strip, two strips,
            // and two triangles of three indices per cell, 86400 by default.
            var numberOfTriangles =  (NumberOfXVertices - 1) *  (NumberOfZVerticesInStrip - 1)  * 2  * 6; 

            
            
            vertexBuffer = new Vector3[numberOfVertices].ToList();
            trisBuffer = new int[numberOfTriangles].ToList();
            //  Number of UVs
            uvBuffer =  new Vector2[vertexBuffer.Count].ToList();

            meshColors = new Color[vertexBuffer.Count].ToList();
            
            // The environment share is split evenly between both sides. With width 30 and 0.7 the
            // player zone runs from 10.5 to 19.5, the middle 30% of the width.
            playerZoneStartingX = widthPerStrip * (environmentZoneWidthPercentage / 2);
            playerZoneEndingX = widthPerStrip - (widthPerStrip * environmentZoneWidthPercentage / 2);
            startingZ = 0;
            numberOfStripsGenerated = 0;
            
            // The material starts at the health gradient's colour for the level's current
            // parameter, so the first score change lerps from there.
            meshRend.material.SetColor(ColorShaderProp, healthGradient.Evaluate(LevelManager.Instance.GetEnvironmentChangeParam()));
        }

        private void Start()
        {
            GenerateNewStrip(); 
        }

        private void Update()
        {
            // A new strip is made once the object is at least lengthPerStrip from its start, and
            // GenerateNewStrip then puts it back there.
            if (Vector3.Distance(originalPosition, transform.position) >= lengthPerStrip)
            {
                GenerateNewStrip();
            }
        }

        // Generate a new strip that will be added to the pool
        private void GenerateNewStrip()
        {
            // Reset functions
            transform.position = originalPosition;
            // The position is reset before any spawn so that objects are placed relative to the
            // start. The spawner's tile claims are cleared so the new strip is checked only
            // against its own objects.
            envObjSpawner.ClearEnvironementTile();

            // Only the first call, with no strips yet, takes the full-build branch. That branch
            // sets the count to 2, so every later call recycles.
            if (CurrentLength / lengthPerStrip >= 2)
            {
                // Index of the first vertex of the far strip, 7381 with defaults.
                var middleIndex = NumberOfXVertices * NumberOfZVerticesInStrip;
                var moveIndices = 0;
                var departingIndex = middleIndex;
                // This frees up the first tile of the world that is no longer visible by copying values from the center grid to the preceding grid
                while (moveIndices < middleIndex)
                {
                    var posX = vertexBuffer[departingIndex].x;
                    var posZ = vertexBuffer[departingIndex].z;
                    
                    // Moving our 1st vertex to our destination
                    vertexBuffer[moveIndices] = vertexBuffer[departingIndex] + new Vector3(0, 0, -lengthPerStrip);
                    // Moving our uv to our destination
                    uvBuffer[moveIndices] = uvBuffer[departingIndex];
                    // Moving our color to our destination
                    meshColors[moveIndices] = meshColors[departingIndex];
                    
                    // Each far-strip vertex is read before CreateVertice overwrites it. This keeps
                    // the near strip a copy of the old far strip; in the other order it would copy
                    // freshly generated noise.
                    CreateVertice(posX, posZ , departingIndex);
                    moveIndices++; departingIndex++;
                }
                
                numberOfStripsGenerated += 1;
            }
            else
            {
                var index = 0;
                // This loop runs to row 242, one past row 241, the last row the buffer holds
                // (indices 0 to 14761). CreateVertice's bounds check drops that extra row.
                for (int zi = 0; zi <= (lengthPerStrip * 2 + 1) * (resolution / 2); zi++)
                {
                    var j = zi * StepSize;
                    for (int xi = 0; xi <= widthPerStrip * (resolution / 2); xi++)
                    {
                        CreateVertice(xi * StepSize, j, index);
                        index += 1;
                    }
                }
            
                numberOfStripsGenerated = 2;
                startingZ = lengthPerStrip * 2;
            
                var currentVertexL =  0;
                var currentTri = 0;
                // 240 rows of cells join rows 0 to 241. Each cell is split into two triangles that
                // share the edge from v + 1 to v + W, where W is the row width.
                for (int i = 0; i < (NumberOfZVerticesInStrip - 1) * 2; i++)
                {
                    for (int l = 0; l < NumberOfXVertices - 1; l++)
                    {
                        trisBuffer[currentTri] = currentVertexL;
                        trisBuffer[currentTri + 1] = currentVertexL + NumberOfXVertices;
                        trisBuffer[currentTri + 2] = currentVertexL + 1;
                        trisBuffer[currentTri + 3] = currentVertexL + 1;
                        trisBuffer[currentTri + 4] = currentVertexL + NumberOfXVertices;
                        trisBuffer[currentTri + 5] = currentVertexL + NumberOfXVertices + 1;
                        currentVertexL++;
                        currentTri += 6;
                    }

                    // Skips the last vertex of each row, which starts no cell, so v moves to the
                    // first vertex of the next row.
                    currentVertexL++;
                }
            }
            
            // The buffers are copied into the mesh in full each time. Normals and bounds are
            // recomputed because the heights changed.
            mesh.Clear();
            mesh.SetVertices(vertexBuffer.ToList());
            mesh.SetTriangles(trisBuffer.ToArray(), 0);
            mesh.SetUVs(0, uvBuffer.ToList());
            mesh.SetColors(meshColors.ToList());
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
        }
        
        // Create our vertice
        // Purpose: generate perlin noise, set index 
        private void CreateVertice(float x, float z, int index)
        {
            if(index >= vertexBuffer.Count) { return; }

            // Each coordinate is scaled by a fresh random factor between minNoise and maxNoise on
            // every call, so neighbouring vertices sample unrelated points of the noise. With
            // noiseScale 0.5, heights start out near 0 to 0.5.
            float y = Mathf.PerlinNoise(x * (Random.Range(minNoise,maxNoise)), z * Random.Range(minNoise,maxNoise));
            y *= noiseScale;
            
            
            // During the first fill, startingZ and CurrentLength are both 0. No vertex counts as
            // player zone then, so every height gets the slope and the clamp to 0 to
            // environmentZoneMaxHeight.
            if (!IsInPlayerZone(x, z))
            {
                y = Mathf.Clamp(y + GetEnvironmentZoneSlope(x), 0, environmentZoneMaxHeight);
            }
            
            Vector3 assignedVertex = new Vector3(x, y, z);
            vertexBuffer[index] = assignedVertex;
            
            // UVs span about 0 to 1 across the width and across both strips together.
            float ux = x / widthPerStrip;
            float uz = z / ((float)lengthPerStrip * 2);
            
            Vector2 assignedUV = new Vector2(ux, uz);
            uvBuffer[index] = assignedUV;
            meshColors[index] = GetGradientColor(assignedVertex.y); 
            
            

            // Only vertices in the environment zones may spawn, each with chance
            // environmentClutter (7.5% by default). The spawner can still refuse a crowded spot
            // and return null.
            if (IsInEnvironmentZone(x) && Random.Range(0f, 1f) <= environmentClutter)
            {
                try
                {
                    var envObject = envObjSpawner.SpawnEnvironmentObject(assignedVertex, StepSize);
                    if (envObject != null)
                    {
                        Vector3 envZoneOffset = new Vector3(0, objectHeightOffset, 0);
                        envObject.transform.position = transform.position + assignedVertex + envZoneOffset;
                    }
                }
                catch (Exception e)
                {
                    // A spawning error is logged and the vertex is kept, so one failure does not
                    // stop the strip from being built.
                    Debug.LogException(e, this);
                }
            }
        }
        
        // Determines if we are at a valid environment zone position
        private bool IsInEnvironmentZone(float x)
        {
            // Percentage of the width of the strip we need to leave out for the player
            var leftEnvironmentZoneStart = widthPerStrip * environmentZonePaddingL;
            // With defaults, the left zone is the open interval 3 to 7.5 and the right zone 20.55
            // to 27.
            var leftEnvironmentZoneEnd = playerZoneStartingX - (widthPerStrip * environmentZonePaddingR);

            var rightEnvironmentZoneStart = playerZoneEndingX + (widthPerStrip - playerZoneEndingX) * environmentZonePaddingL;
            var rightEnvironmentZoneEnd = widthPerStrip - widthPerStrip * environmentZonePaddingR;

            return (x > leftEnvironmentZoneStart && x < leftEnvironmentZoneEnd) ||
                   (x > rightEnvironmentZoneStart && x < rightEnvironmentZoneEnd);
        }

        private bool IsInPlayerZone( float x, float z)
        {
            return x > playerZoneStartingX && x < playerZoneEndingX && z > startingZ && z < CurrentLength;
        }

        private Color GetGradientColor(float y)
        {
            // Height maps linearly onto the ground gradient, and InverseLerp clamps, so heights at
            // or above environmentZoneMaxHeight give its end colour.
            float mountainGradientV = Mathf.InverseLerp(0, environmentZoneMaxHeight, y);
            return groundGradient.Evaluate(mountainGradientV);
        }
        
        private void ChangeColor(float changeParam)
        {
            // Stopping the running lerp lets a new score change start from the colour reached so
            // far.
            StopAllCoroutines();
            StartCoroutine(InterpolateChange(changeParam));
        }

        private IEnumerator InterpolateChange(float changeParam)
        {
            var targetColor =  healthGradient.Evaluate(changeParam);
            var startingColor =  meshRend.materials[0].GetColor(ColorShaderProp) ;

            var transition = 0f;
            while (transition < 1f)
            {
                // transition grows by elapsed seconds, so each lerp lasts about one second.
                transition += Time.deltaTime;
                var currentColor = Color.Lerp(startingColor, targetColor, transition);
                meshRend.material.SetColor(ColorShaderProp, currentColor);
                yield return null;
            }
        }
        
        /// <summary>
        /// Returns environmentZoneMaxHeight times the curve value. The curve input runs from 0 at
        /// the outer edge to 1 at the player-zone border, so with defaults x 5.25 or 24.75 reads
        /// the curve at 0.5. Any x within the player-zone bounds returns 0.
        /// </summary>
        private float GetEnvironmentZoneSlope(float x)
        {
            if (x < playerZoneStartingX)
            {
                var slopePercentage = x / playerZoneStartingX;
                return environmentZoneMaxHeight * environmentSlope.Evaluate(slopePercentage);
            }
            else if (x > playerZoneEndingX)
            {
                // x is greater than playerZoneEndingX
                var slopePercentage = 1 - ((x - playerZoneEndingX) / (widthPerStrip - playerZoneEndingX));
                return environmentZoneMaxHeight * environmentSlope.Evaluate(slopePercentage);
            }

            return 0;
        }

        private void OnDrawGizmos()
        {
            
        }
    }
}
