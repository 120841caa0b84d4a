using System.Collections;
using GamifiedRunnerTask;
using UnityEngine;

namespace Listen.Environment
{
    /*
     * Probably shouldn't be disabling this class unless the user explicity does it on purpose
     * because we can easily run out of pooled objects and then that object would just be destroyed
     * at the pool limit and not transition to how we want it to be. This would then
     * cause an issue where something would not change with the rest of the world properly
     *
     * But it probably wouldn't be noticeable because its just one object
     */
    public abstract class EnvironmentObject : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("The distance in any direction from this object in which no other environment objects can be spawned")]
        protected float deadZoneDistance;
        [SerializeField]
        protected MeshRenderer thisRenderer;
        [SerializeField]
        protected Material sharedMaterial;
        [SerializeField]
        protected Color originalColor;
        [SerializeField]
        protected Color changedColor;
        [SerializeField]
        protected Gradient colorGradient;
        /// <summary>
        /// Transition progress grows by deltaTime times speed each frame, so 0.5 takes about two
        /// seconds.
        /// </summary>
        private const float InterpolateSpeed = 0.5f;
	    protected bool isInitialized;
        private EnvironmentObjectSpawner objectSpawner;

        private Transform mainCameraTransform;
        private Camera mainCamera;

        public float    GetDeadZoneDistance()     => deadZoneDistance;
        public Material GetSharedMaterial()       => sharedMaterial;
        public Color    GetOriginalColor()        => originalColor;
        public Color    GetChangedColor()         => changedColor; 
        public Gradient GetColorGradient()        => colorGradient;

        /// <summary>
        /// Runs on every score change. Objects past the far clip plane cannot be seen, so they use
        /// speed 50 and finish in about two frames at 60 fps (50/60 per frame). StopAllCoroutines
        /// keeps a single transition running, and it also ends any InitRoutine still running on
        /// this object.
        /// </summary>
        public virtual void Change(float changeParam)
        {
            if (!isInitialized)
                return;

            if (transform.position.z > mainCameraTransform.position.z + mainCamera.farClipPlane)
            {
		        StopAllCoroutines();
                StartCoroutine(InterpolateChange(changeParam, 50f));
            }
            else
            {
		        StopAllCoroutines();
                StartCoroutine(InterpolateChange(changeParam));
            }
        }

        /// <summary>
        /// Only the first call stores the spawner and camera and swaps the material. Calls on a
        /// pooled object go straight to InitRoutine.
        /// </summary>
        public void Initialize(float        changeParam,
                               Material     sharedMat,
                               EnvironmentObjectSpawner  objectSpawner = null,
                               Camera       camera       = null)
        {
            if(!isInitialized)
            {
                this.objectSpawner = objectSpawner;
                
                if(camera != null)
                {
                    mainCamera = camera;
                    mainCameraTransform = mainCamera.transform;
                }

                if(sharedMat != null)
                {
                    var mats = thisRenderer.sharedMaterials;
		            // The renderer needs at least two material slots, because slot 1 takes the
		            // shared material.
		            mats[1] = sharedMat;
                    thisRenderer.sharedMaterials = mats;
                }

		        sharedMat = null;
            }
            StartCoroutine(InitRoutine(changeParam));
        }

        protected abstract void ChangeInstantly(float changeParam);
        protected abstract IEnumerator InitRoutine(float changeParam);
        protected abstract IEnumerator InterpolateChange(float changeParam, float speed = InterpolateSpeed);

        /// <summary>
        /// Subscribing here and unsubscribing on disable keeps pooled, inactive objects from
        /// reacting to score changes.
        /// </summary>
        protected virtual void OnEnable()
        {
            ScoreCalculator.onScoreChange += Change;
        }
        
        protected virtual void OnDisable()
        {
            ScoreCalculator.onScoreChange -= Change;
        }
        
        /// <summary>
        /// Returns the object to the pool once it is more than 5 units behind the camera. It does
        /// nothing until a camera has been passed to Initialize.
        /// </summary>
        protected virtual void Update()
        {
            if(!mainCamera) { return; }
            if(mainCameraTransform == null) { mainCameraTransform = Camera.main.transform; }
            if (transform.position.z < mainCameraTransform.position.z - 5f)
                DisableObject();
        }

        private void DisableObject()
        {
            // Without a spawner the object is only deactivated.
            objectSpawner?.AddToPool(this);
            gameObject.SetActive(false); //Marking this inactive so that spawns aren't blocked by this as it falls behind the player. The pool holds to the reference of this object so that its not destroyed.
        }
    }
}
