/*
 * Gives a static rock a random mesh and material. The rock never reacts to score changes, because
 * the event subscription and every change hook are emptied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Listen.Environment
{
    public class Rock : EnvironmentObject
    {
        [SerializeField]
        private List<Mesh> rockMeshes;
        [SerializeField]
        private List<Material> rockMats;
        [SerializeField]
        private MeshFilter meshFilter;
        [SerializeField]
        private MeshRenderer meshRenderer;
        protected void Awake()
        {
            // Random.Range with ints excludes the upper bound, so both lists need at least one
            // entry or the indexing below throws.
            var index = Random.Range(0, rockMeshes.Count);
            var matIndex = Random.Range(0, rockMats.Count);
            meshFilter.mesh = rockMeshes[index];
            // The array is changed and then assigned back, because editing the returned array
            // alone does not update the renderer.
            var mats = meshRenderer.materials;
            mats[0] = rockMats[matIndex];
            meshRenderer.materials = mats;
            
        }
        
        public override void Change(float changeParam){}
        protected override IEnumerator InterpolateChange(float changeParam, float speed = 0.5F) { yield break;}
        protected override void OnDisable() { }
        protected override void OnEnable() { }
        protected override IEnumerator InitRoutine(float changeParam) { yield break; }

        protected override void ChangeInstantly(float changeParam){}
    }
}
