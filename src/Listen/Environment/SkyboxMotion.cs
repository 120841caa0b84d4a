/*
 * Scrolls the skybox material's main texture. A coroutine started in Awake shifts the offset along
 * x at horizontalMoveSpeed per second and bobs y as a sine of time. OnDisable sets the offset back
 * to zero.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Listen.Environment
{
    public class SkyboxMotion : MonoBehaviour
    {
        [SerializeField] private Material skyboxMat;

        [SerializeField] private float horizontalMoveSpeed = 1f;
        [SerializeField] private float verticalMoveSpeed = .2f;
        [SerializeField] private float verticalFrequency = 18f;
        
        private static readonly int MainTex = Shader.PropertyToID("_MainTex");
        
        private void Awake()
        {
            skyboxMat.SetTextureOffset(MainTex, new Vector2(0, 0));
            StartCoroutine(MoveSkybox());
        }

        private void OnDisable()
        {
            skyboxMat.SetTextureOffset(MainTex, new Vector2(0, 0));
        }

        private IEnumerator MoveSkybox()
        {
            
            var currentX = 0f;
            while (true)
            {
                currentX += Time.deltaTime * horizontalMoveSpeed;
                // With defaults, y swings ±0.2 with a period of 2π/18, about 0.35 seconds.
                var currentY = Mathf.Sin(Time.time * verticalFrequency) * verticalMoveSpeed;
                skyboxMat.SetTextureOffset("_MainTex", new Vector2(currentX, currentY));
                yield return null;
            }
        }
    }
}
