/*
 * Decides whether the scene runs on its own by looking for a SceneTransitionProperties entry in
 * InterSceneProperties. Without it, Awake enables the scene's own camera, light and
 * post-processing volume; with it, they are disabled. Start then calls the TransitionElements
 * hook, which is empty by default.
 */
using DorbeDex;
using UnityEngine;

namespace ActivityUx
{
    public class SceneTransition : MonoBehaviour
    {
        public Camera               mainCamera;
        public Light                mainLight;
        public GameObject           postProcessingVolume;

        private void Awake()
        {
            SetupElements();
        }

        private void Start()
        {
            TransitionElements();
        }

        private void SetupElements()
        {
            if (IsRunningStandalone())
            {
                mainCamera.gameObject.SetActive(true);
                mainLight.gameObject.SetActive(true);
                postProcessingVolume.SetActive(true);
            }
            else
            {
                mainCamera.gameObject.SetActive(false);
                mainLight.gameObject.SetActive(false);
                postProcessingVolume.SetActive(false);
            }   
        }
        
        protected virtual void TransitionElements()
        {

        }

        protected virtual bool IsRunningStandalone()
        {
            ISceneTransitionProperties sceneTransitionProperties = InterSceneProperties.Get<ISceneTransitionProperties>("SceneTransitionProperties");
            print( $"sceneTransitionProperties: {sceneTransitionProperties}\n");
            
            // Only a missing or null entry counts as standalone.
            return sceneTransitionProperties == null;
        }
    }
}
