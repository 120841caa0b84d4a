/*
 * Morphs a procedurally generated tree mesh between two extremes by blending per-vertex positions,
 * normals and first UV channel. A subclass's InitRoutine builds the displayed mesh plus a "dead"
 * mesh at 0 and an "alive" mesh at 1 through CreateMesh, then passes them to InitMeshData, which
 * copies their data into lists and frees them. After that, ChangeInstantly snaps the displayed
 * mesh to the blend for a given parameter and InterpolateChange animates toward it. Both store the
 * result in the current lists, which are the starting point of the next change.
 */
using System.Collections;
using System.Collections.Generic;
using Mtree;
using UnityEngine;

namespace Listen.Environment
{
    public abstract class EnvironmentObjectMTree : EnvironmentObject
    {
        [SerializeField]
        protected TreeTemplate treeTemplate;
        [SerializeField]
        protected MeshFilter meshFilter;
        protected Mesh currentMesh;
        private List<Vector3> deadVerts;
        private List<Vector3> aliveVerts;
        private List<Vector3> deadNorms;
        private List<Vector3> aliveNorms;
        private List<Vector3> changeVerts;
        private List<Vector3> changeNorms;
        private List<Vector3> currentVerts;
        private List<Vector3> currentNorms;
        private List<Vector3> newVerts;
        private List<Vector3> newNorms;
        private List<Vector2> deadUV;
        private List<Vector2> aliveUV;
        private List<Vector2> changeUV;
        private List<Vector2> currentUV;
        private List<Vector2> newUV;

        /// <summary>
        /// The renderer stays hidden until a subclass's InitRoutine finishes generating the mesh
        /// and turns it back on, so the unbuilt object is never drawn.
        /// </summary>
        protected void Awake()
        {
            if (thisRenderer != null)
                thisRenderer.enabled = false;
        }

        /// <summary>
        /// Runs when an already initialized object is initialized again. Every list must have the
        /// same count as changeVerts, because the loop reads and writes them all with the same
        /// index.
        /// </summary>
        protected override void ChangeInstantly(float changeParam)
        {
            for (var vertIndex = 0; vertIndex < changeVerts.Count; vertIndex++)
            {
                changeVerts[vertIndex] = Vector3.Lerp(deadVerts[vertIndex], aliveVerts[vertIndex], changeParam);
                changeNorms[vertIndex] = Vector3.Lerp(deadNorms[vertIndex], aliveNorms[vertIndex], changeParam);
                changeUV[vertIndex] = Vector2.Lerp(deadUV[vertIndex], aliveUV[vertIndex], changeParam);
            }
            currentMesh.SetVertices(changeVerts);
            currentMesh.SetNormals(changeNorms);
            currentMesh.SetUVs(0, changeUV);
            
            // The result is read back into the current lists so that a later InterpolateChange
            // starts from this shape and not an older one.
            currentMesh.GetVertices(currentVerts);
            currentMesh.GetNormals(currentNorms);
            currentMesh.GetUVs(0, currentUV);
        }

        protected override IEnumerator InterpolateChange(float changeParam, float speed = 0.5f)
        {
            // The target shape is computed once here, and the loop below only blends from the
            // shape at the start of the transition toward it.
            for (var vertIndex = 0; vertIndex < deadVerts.Count; vertIndex++)
            {
                changeVerts[vertIndex] = Vector3.Lerp(deadVerts[vertIndex], aliveVerts[vertIndex], changeParam);
                changeNorms[vertIndex] = Vector3.Lerp(deadNorms[vertIndex], aliveNorms[vertIndex], changeParam);
                changeUV[vertIndex] = Vector2.Lerp(deadUV[vertIndex], aliveUV[vertIndex], changeParam);
            }

            var transition = 0f;
            while (transition < 1)
            {
                // With the default speed of 0.5 at 60 frames per second, each step is about
                // 0.0083, so the blend takes about 120 frames, or two seconds. The speed of 50
                // that the base class passes for objects beyond the far clip plane finishes in two
                // frames. The last step can overshoot 1, which Lerp clamps.
                transition += Time.deltaTime * speed;
                for (var vertIndex = 0; vertIndex < currentMesh.vertexCount; vertIndex++)
                {
                    newVerts[vertIndex] = Vector3.Lerp(currentVerts[vertIndex], changeVerts[vertIndex], transition);
                    newNorms[vertIndex] = Vector3.Lerp(currentNorms[vertIndex], changeNorms[vertIndex], transition);
                    newUV[vertIndex] = Vector2.Lerp(currentUV[vertIndex], changeUV[vertIndex], transition);
                }

                currentMesh.SetVertices(newVerts);
                currentMesh.SetNormals(newNorms);
                currentMesh.SetUVs(0, newUV);
                yield return null;
            }
            
            // This is stored only after the loop completes, and these lists become the start shape
            // for the next transition.
            currentMesh.GetVertices(currentVerts);
            currentMesh.GetNormals(currentNorms);
            currentMesh.GetUVs(0, currentUV);
        }
        
        protected abstract Mesh CreateMesh(float changeParam, 
                                           MtreeComponent tree,
                                           LeafFunction leafFunc = null,
                                           BranchFunction branchFunc = null,
                                           TrunkFunction trunkFunc = null,
                                           GrowFunction growFunc = null);

        /// <summary>
        /// currentMesh must already be assigned, because its vertex count and data are read here.
        /// </summary>
        protected void InitMeshData(Mesh deadMesh, Mesh aliveMesh, MtreeComponent tree)
        {
            deadVerts = new List<Vector3>(deadMesh.vertexCount);
            deadNorms = new List<Vector3>(deadMesh.vertexCount);
            deadUV = new List<Vector2>(deadMesh.vertexCount);
            aliveVerts = new List<Vector3>(aliveMesh.vertexCount);
            aliveNorms = new List<Vector3>(aliveMesh.vertexCount);
            aliveUV = new List<Vector2>(aliveMesh.vertexCount);
                
            deadMesh.GetVertices(deadVerts);
            deadMesh.GetNormals(deadNorms);
            deadMesh.GetUVs(0, deadUV);
            aliveMesh.GetVertices(aliveVerts);
            aliveMesh.GetNormals(aliveNorms);
            aliveMesh.GetUVs(0, aliveUV);

            // The change and new lists are filled copies, not just reserved capacity, so they
            // already hold one element per vertex and can be written by index.
            changeVerts = new List<Vector3>(deadVerts);
            changeNorms = new List<Vector3>(deadNorms);
            changeUV = new List<Vector2>(deadUV);
            
            currentVerts = new List<Vector3>(currentMesh.vertexCount);
            currentNorms = new List<Vector3>(currentMesh.vertexCount);
            currentUV = new List<Vector2>(currentMesh.vertexCount);
                
            currentMesh.GetVertices(currentVerts);
            currentMesh.GetNormals(currentNorms);
            currentMesh.GetUVs(0, currentUV);
            
            newVerts = new List<Vector3>(currentVerts);
            newNorms = new List<Vector3>(currentNorms);
            newUV = new List<Vector2>(currentUV);
            
            // Once their data is copied, the dead and alive meshes and the generator component are
            // destroyed. Only currentMesh remains, and it is shown through the mesh filter.
            Destroy(deadMesh);
            Destroy(aliveMesh);
            Destroy(tree);
            
            meshFilter.mesh = currentMesh;
        }
    }
}
