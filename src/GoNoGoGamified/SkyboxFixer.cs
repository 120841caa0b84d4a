/*
 * Sets the inspector-assigned material as the scene's skybox when the component starts.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace GoNoGoGamified
{
    public class SkyboxFixer : MonoBehaviour
    {
        public Material skyboxMaterial;

        void Start()
        {
            RenderSettings.skybox = skyboxMaterial;
        }
    }
}
