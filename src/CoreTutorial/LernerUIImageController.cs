/*
 * Ensures a LernerForUI exists in the same scene as this component. It uses the instance assigned
 * in the scene, or else instantiates the prefab at lernerSpawnPosition. The screen-space targets
 * are wired only into a spawned instance. The instance is moved into this object's scene when it
 * lives elsewhere. Messages are then forwarded to it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CoreTutorial
{
    public class LernerUIImageController : MonoBehaviour
    {
        [Header("Spawn Lerner in from prefab or assign from scene")]
        [SerializeField]
        private LernerForUI lernerForUIInScene;

        [SerializeField]
        private LernerForUI lernerForUIPrefab;

        [SerializeField]
        private Vector3 lernerSpawnPosition;

        [Header("Look at targets")]
        [SerializeField]
        private RectTransform screenSpaceLookAtTarget;
        
        [SerializeField]
        private RectTransform screenSpacePointAtTarget;


        private void Start()
        {
            // An instance assigned in the scene keeps whatever targets it already has; these
            // targets are applied only to a spawned one.
            if (lernerForUIInScene == null)
            {
                // Requires the prefab when no scene instance is assigned; otherwise Instantiate is
                // given null and fails.
                lernerForUIInScene = Instantiate<LernerForUI>(lernerForUIPrefab, lernerSpawnPosition, Quaternion.identity);

                lernerForUIInScene.SetScreenSpaceLookAtTarget(screenSpaceLookAtTarget);

                lernerForUIInScene.SetScreenSpacePointAtTarget(screenSpacePointAtTarget);
            }

            // Instantiate without a parent places the object in the active scene, which can differ
            // from this component's scene when scenes are loaded additively.
            if (lernerForUIInScene.gameObject.scene != this.gameObject.scene)
            {
                SceneManager.MoveGameObjectToScene(lernerForUIInScene.gameObject, this.gameObject.scene);
            }
        }

        /// <summary>
        /// Valid only after Start has set lernerForUIInScene; called earlier without a scene
        /// instance, it throws.
        /// </summary>
        public void SendMessageToLerner(string message)
        {
            lernerForUIInScene.ReceiveMessage(message);
        }

    }
}
