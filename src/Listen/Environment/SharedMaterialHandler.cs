using System;
using System.Collections;
using System.Collections.Generic;
using GamifiedRunnerTask;
using MoreMountains.InfiniteRunnerEngine;
using UnityEngine;

namespace Listen.Environment
{
    // This class is used to handle the color change of the materials whenever we hit a certin threeshold
    public class SharedMaterialHandler : MonoBehaviour
    {
        // This stores a shared material and the ID associted to the materials for this class
        private struct MatInfo
        {
            public readonly Material sharedMat;
            public Color originalColor;
            public Color changedColor;
            public readonly int materialPropertyID;
            public readonly Gradient colorGradient;
            
            // Constructor for creating a new MatInfo struct
            public MatInfo(EnvironmentObject newObj)
            {
                var mat = newObj.GetSharedMaterial();
                materialPropertyID = Shader.PropertyToID("_Color");
                // Writes directly to the shared material, setting it to the gradient's start
                // colour.
                mat.SetColor(materialPropertyID, newObj.GetColorGradient().Evaluate(0));
                sharedMat = mat;
                originalColor = newObj.GetOriginalColor();
                changedColor = newObj.GetChangedColor();
                colorGradient = newObj.GetColorGradient();
            }
        }
        
        // Each environment object will share the same material property ID and material
        private Dictionary<EnvironmentObject, MatInfo> matInfoLookup;

        private void OnEnable()
        {
            ScoreCalculator.onScoreChange += ChangeMaterials;
        }

        private void OnDisable()
        {
            ScoreCalculator.onScoreChange -= ChangeMaterials;
        }

        private void Awake()
        {
            matInfoLookup = new Dictionary<EnvironmentObject, MatInfo>();
        }

        
        // Add to the matInfoLookup dictionary
        public void AddMaterialForPrefab(EnvironmentObject newObj)
        {
            var newMatInfo = new MatInfo(newObj);
            // Dictionary.Add throws if the same prefab is registered twice.
            matInfoLookup.Add(newObj, newMatInfo);
        }
        
        // Get the materials at the given lookupn 
        public Material GetMaterial(EnvironmentObject objectKey)
        {
            // Returns null for prefabs that were never registered.
            if (!matInfoLookup.TryGetValue(objectKey, out MatInfo matInfo))
            {
                return null;
            }

            return matInfo.sharedMat;

        }

        public void ChangeMaterials(float changeParam)
        {
            StopAllCoroutines();
            StartCoroutine(InterpolateChange(changeParam));
        }

        private IEnumerator InterpolateChange(float changeParam)
        {
            // Materials fade one after another, each taking about 0.5 s. With three materials the
            // whole change takes about 1.5 s.
            foreach (var matInfo in matInfoLookup.Values)
            {
                var targetColor = matInfo.colorGradient.Evaluate(changeParam);
                // Material.color reads "_Color", the same property the fade writes.
                var currentColor = matInfo.sharedMat.color;
                var transition = 0f;
                while (transition < 1f)
                {
                    transition += Time.deltaTime * 2;
                    var colorVal = Color.Lerp(currentColor, targetColor, transition);
                    matInfo.sharedMat.SetColor(matInfo.materialPropertyID, colorVal);
                    yield return null;
                }
            }
        }
    }
}
