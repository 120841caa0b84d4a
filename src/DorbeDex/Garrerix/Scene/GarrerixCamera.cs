/*
 * Side-scrolling camera that builds its own edge colliders at start, then in FixedUpdate either
 * scrolls right at speedX with its height read from a Spline2D, or sticks to a focus target.
 * FocusOnTarget and FocusOnPlayer run eased move coroutines that pause scrolling and, when done,
 * set focusedOnPlayer, snappedToTarget and focusTarget for FixedUpdate to read. SetSpline2D blends
 * heights toward a next spline through splineWeight. Every move through SetPosition also picks the
 * background color from the height.
 */
using System.Collections;
using DorbeDex.Garrerix.Environment;
using DorbeDex.Garrerix.Utility;
using UnityEngine;
using System.Linq;

namespace DorbeDex.Garrerix.Scene {
	/// <summary>
	/// Its Start runs before the Start of default-order scripts, so camera and colliders already
	/// exist when they read them.
	/// </summary>
	[DefaultExecutionOrder(-10)]
	public class GarrerixCamera : MonoBehaviour {
	// Constants
		public const float CAMERA_EFFECT_TIME = 1f;
		public const float MAX_SCREEN_SHAKE = 0.1f; // Note: The maximum screen shake displacement in units.
		public const float ORIGINAL_ORTHO_SIZE = 7.5f;

		// Singleton instance
		private static GarrerixCamera _instance;
		/// <summary>
		/// Found on first access and cached; null if no GarrerixCamera is in the scene.
		/// </summary>
		public static GarrerixCamera instance {
			get {
				if (_instance == null) {
					_instance = FindObjectOfType<GarrerixCamera>();
				}
				return _instance;
			}
		}

		// Camera properties
		public bool focusedOnPlayer { get; protected set; }
		protected bool snappedToTarget = false;
		/// <summary>
		/// Camera position minus player position, captured in Start; FocusOnPlayer returns to this
		/// offset and PlayerIsInPosition measures against its x.
		/// </summary>
		private Vector3 offsetFromPlayer;
		private float yHeight;
		/// <summary>
		/// Scroll speed to restore when a player-focus move ends, kept even while speedX is zero
		/// during focus moves.
		/// </summary>
		private float resumeFollowingSpeed;
		private float speedX = 0f;
		[SerializeField] public Spline2D CurrentSpline { get; private set; }
		// Background colors for camera changes
		[SerializeField] private Color backgroundTopColor = Color.magenta;
		[SerializeField] private Color backgroundBottomColor = Color.magenta;
		/// <summary>
		/// Blend factor from CurrentSpline toward nextSpline, raised from near 0 to 1 by
		/// SwapSpline2D.
		/// </summary>
		private float splineWeight = 1f;
		private float defaultOrthoSize;
		public Camera Camera => camera;

		// Unity Camera Component
		private Camera camera;
		public BoxCollider2D LeftCollider;
		private Spline2D nextSpline;
		private Transform focusTarget;

	// Unity API
		void OnStart() {
			focusedOnPlayer = true;

			camera = GetComponent<Camera>();
			defaultOrthoSize = camera.orthographicSize;
			// Offset from the camera center to the world point under screen pixel (0,0), i.e.
			// half-width and half-height when the view fills the screen; e.g. orthographic size
			// 7.5 at 16:9 gives about (13.33, 7.5).
			Vector3 bounds = transform.position - camera.ScreenToWorldPoint(Vector3.zero);

			bounds.x *= camera.rect.width;
			bounds.y *= camera.rect.height;

			BoxCollider2D cameraCollider = GetComponent<BoxCollider2D>();
			cameraCollider.size = bounds * 2;
			cameraCollider.offset = Vector2.zero;

			// floor collider
			GameObject floorTrigger = new GameObject("floorCollider");
			Rigidbody2D floorRigidbody = floorTrigger.AddComponent<Rigidbody2D>();
			floorRigidbody.isKinematic = true;
			BoxCollider2D floorCollider = floorTrigger.AddComponent<BoxCollider2D>();
			floorCollider.size = new Vector2(bounds.x * 2, 0.25f);
			floorCollider.offset = Vector2.zero;
			floorCollider.isTrigger = true;
			// Places the 0.25-unit strip just below the bottom edge, its center half a thickness
			// past it.
			floorTrigger.transform.position = transform.position + Vector3.down * (bounds.y + 0.25f / 2f);
			floorTrigger.transform.parent = transform;

			// ceiling collider
			GameObject ceilingTrigger = new GameObject("ceilingCollider");
			Rigidbody2D ceilingRigidbody = ceilingTrigger.AddComponent<Rigidbody2D>();
			ceilingRigidbody.isKinematic = true;
			BoxCollider2D ceilingCollider = ceilingTrigger.AddComponent<BoxCollider2D>();
			ceilingCollider.size = new Vector2(bounds.x * 2, 0.25f);
			ceilingCollider.offset = Vector2.zero;
			// Unlike the floor and left strips, this one is solid, so bodies collide with it
			// instead of only triggering.
			ceilingCollider.isTrigger = false;
			// Subtracting Vector3.down moves up, centering this strip on the top edge rather than
			// beyond it.
			ceilingTrigger.transform.position = transform.position - Vector3.down * (bounds.y);
			ceilingTrigger.transform.parent = transform;

			// left collider
			GameObject leftTrigger = new GameObject("leftCollider");
			Rigidbody2D leftRigidbody = leftTrigger.AddComponent<Rigidbody2D>();
			leftRigidbody.isKinematic = true;
			BoxCollider2D leftCollider = leftTrigger.AddComponent<BoxCollider2D>();
			leftCollider.size = new Vector2(0.25f, bounds.y * 2);
			leftCollider.offset = Vector2.zero;
			leftCollider.isTrigger = true;
			LeftCollider = leftCollider;
			leftTrigger.transform.position = transform.position - Vector3.right * (bounds.x + 0.25f / 2f);
			leftTrigger.transform.parent = transform;
			
			GameObject snowEmitter = GameObject.Find("SnowEmitter");
			if (snowEmitter)
			{
				snowEmitter.transform.parent = this.transform;
				// bounds is positive on both axes, so the emitter sits at the view's upper-right
				// corner.
				snowEmitter.transform.localPosition = bounds;
			}
		}
		private void SetPosition(float x, float y, float z) {
			transform.position = new Vector3(x, y, z);
			// Heights at or below 7.5 use the bottom color, e.g. y = 7.5 gives bottom and y = 7.6
			// gives top.
			camera.backgroundColor = y <= ORIGINAL_ORTHO_SIZE ? backgroundBottomColor : backgroundTopColor;
		}
		private void SetPosition(Vector3 position) {
			transform.position = position;
			camera.backgroundColor = transform.position.y <= ORIGINAL_ORTHO_SIZE ? backgroundBottomColor : backgroundTopColor;
		}

	// Unity editor functions
		// Runs in the editor while the camera is selected and the editor is not playing.
		// Useful for forcing parallax to move in the editor in realtime. Not required, but
		// helps with design usabilities.
		void OnDrawGizmosSelected() {
			if (Application.isPlaying) return;
			var parallaxGroups = FindObjectsOfType<ParallaxGroup>();
			if (parallaxGroups.Length == 0) return;
			if (transform.hasChanged) {
				foreach (ParallaxGroup parallax in parallaxGroups) {
					parallax.ParallaxMove();
				}
				// Cleared so later gizmo passes skip the parallax update until the camera moves
				// again.
				transform.hasChanged = false;
				camera.backgroundColor = transform.position.y <= ORIGINAL_ORTHO_SIZE ? backgroundBottomColor : backgroundTopColor;
			}
		}

	// Unity API
		void Start() {
			// OnStart must come first: it assigns camera, which SetPosition and the coroutines
			// use.
			OnStart();
			offsetFromPlayer = transform.position - Player.instance.transform.position;
			yHeight = transform.position.y;
		}

	// Public API
		public void FocusOnTarget(Transform target) {
			if (target == null) {
				FocusOnPlayer();
				return;
			}
			focusedOnPlayer = false;
			focusTarget = target;
			// Requires a Rigidbody2D on the camera; its velocity is cleared so physics does not
			// add to the eased move.
			GetComponent<Rigidbody2D>().linearVelocity = Vector2.zero;
			StartCoroutine(
				MoveToPosition(
					target: target,
					offset: new Vector3(0, 0, 0),
					time: CAMERA_EFFECT_TIME
				)
			);
		}
        public void FocusOnPlayer() {
            // Stays false during the move so FixedUpdate neither scrolls nor tracks;
            // MoveToPosition sets it true at the end.
            focusedOnPlayer = false;
            snappedToTarget = false;
            StartCoroutine(
                MoveToPosition(
                    target: Player.instance.transform,
                    offset: offsetFromPlayer,
                    time: CAMERA_EFFECT_TIME * 1.5f,
                    isPlayer: true
                )
            );
        }
        public bool PlayerIsInPosition() {
            // True while the player's x exceeds camera x − (offsetFromPlayer.x + 5); e.g. camera x
            // 20 and offset 3 give a threshold of 12.
            return Player.instance.transform.position.x > instance.transform.position.x - (offsetFromPlayer.x + 5f);
        }
		public void SetZoom(float orthoSize) {
			StartCoroutine(CSIZoomEnhance(orthoSize, CAMERA_EFFECT_TIME));
		}
		public void ReleaseZoom() {
			StartCoroutine(CSIZoomEnhance(defaultOrthoSize, CAMERA_EFFECT_TIME));
		}
		public void ShakeScreen(float shakeLength) {
			StartCoroutine(ScreenShake(MAX_SCREEN_SHAKE, shakeLength));
		}
		public void ShakeScreen(AnimationCurve shakeCurve) {
			StartCoroutine(ScreenShake(shakeCurve));
		}
		public void SetSpeed(float speed) {
			// Applies now only while following; otherwise the value waits in resumeFollowingSpeed
			// until a player-focus move ends.
			if (focusedOnPlayer) {
				speedX = speed;
			}
			resumeFollowingSpeed = speed;
		}

				public void SetSpline2D(Spline2D spline2D) {
			// The first spline is taken at once; later ones are blended in over
			// CAMERA_EFFECT_TIME.
			if (CurrentSpline == null)
			{
				CurrentSpline = spline2D;
				return;
			}
			
			StartCoroutine(SwapSpline2D(spline2D, CAMERA_EFFECT_TIME));
		}

        // Update body:
        private void FixedUpdate() {
            if(focusedOnPlayer) {            
                float newX = transform.position.x + speedX * Time.fixedDeltaTime;
                if (CurrentSpline != null) {
                    if (nextSpline == null) {
                        yHeight = CurrentSpline.GetPosition(newX).y;
                        SetPosition(newX, yHeight, 0);
                    }
                    else {
                        // While a swap runs, height blends between both splines, with the weight
                        // shaped by Util.SmootherStep.
                        yHeight = Mathf.Lerp(
                            CurrentSpline.GetPosition(newX).y,
                            nextSpline.GetPosition(newX).y,
                            Util.SmootherStep(splineWeight)
                        );
                        SetPosition(newX, yHeight, 0);
                    }
                }
                else {
                    SetPosition(newX, transform.position.y, transform.position.z);
                }
            }
            else { // Track the object being targeted for focus:
                if(snappedToTarget) {
                    // Writes the position directly, so the background color is not re-picked while
                    // tracking.
                    transform.position = new Vector3(focusTarget.position.x, focusTarget.position.y, transform.position.z);
                }
            }
		}

	// IEnumerators
		private IEnumerator MoveToPosition(Transform target, Vector3 offset, float time, bool isPlayer = false) {
			var elapsedTime = 0f;
			var startingPos = transform.position;
			// End result of this function is to ease into the new position and then follow the player
			// using CubicHermiteSplineLerp01.
			if (isPlayer) {
				while (elapsedTime < time) {
					float weight = Util.CubicHermiteSplineLerp01(elapsedTime / time);
					SetPosition(
						Vector3.right * Mathf.Lerp(startingPos.x, target.position.x + offset.x, weight) + // x between starting and ending points
						Vector3.up * Mathf.Lerp(startingPos.y, yHeight, weight) // y between starting point and spline height
					);
					elapsedTime += Time.deltaTime;
					yield return null;
				}
				speedX = resumeFollowingSpeed;
			}
			else {
				// Current scroll speed as a fraction of the remaining distance per second, passed
				// as the ease's starting rate; e.g. speed 4 at distance 8 gives 0.5.
				float normalizedSpeed = resumeFollowingSpeed / (transform.position - target.position - offset).magnitude;
				speedX = 0;
				while (elapsedTime < time) {
					float weight = Util.CubicHermiteSplineLerp01StartVel(elapsedTime / time, normalizedSpeed);
					SetPosition(Vector3.Lerp(startingPos, target.position + offset, weight));
					elapsedTime += Time.deltaTime;
					yield return null;
				}
				speedX = 0;
			}
			// Handing over only here means FixedUpdate starts following or tracking once the ease
			// is done.
			focusedOnPlayer = isPlayer;
			snappedToTarget = !isPlayer;
			focusTarget = isPlayer ? null : target;
		}

		private IEnumerator CSIZoomEnhance(float newOrthoSize, float time) {
			var elapsedTime = 0f;
			var startingSize = camera.orthographicSize;

			while (elapsedTime < time) {
				// Time is added before sampling, so the last step samples a ratio at or past 1
				// rather than stopping short.
				elapsedTime += Time.deltaTime;
				camera.orthographicSize = Mathf.Lerp(startingSize, newOrthoSize, Util.CubicHermiteSplineLerp01(elapsedTime / time));
				yield return null;
			}
		}

		private IEnumerator ScreenShake(AnimationCurve intensityCurve) {
			var elapsedTime = 0f;
			var lastOffset = Vector3.zero;
			// Runs until the latest keyframe time; a curve without keys makes First throw.
			var maxTime = intensityCurve.keys.OrderBy(keyframe => -keyframe.time).First().time;
			while (elapsedTime < maxTime) {
                // While paused, elapsed time stands still, so the shake resumes where it left off.
                if (GameModeManager.IsPaused) {
                    yield return null;
                }
                else {
                    elapsedTime += Time.deltaTime;
                    float intensity = intensityCurve.Evaluate(elapsedTime);
                    // Each axis draws from ±0.1 × intensity, since MAX_SCREEN_SHAKE is 0.1.
                    var offset = new Vector3(Random.Range(-0.1f * intensity, MAX_SCREEN_SHAKE * intensity),
                        Random.Range(-0.1f * intensity, MAX_SCREEN_SHAKE * intensity),
                        Random.Range(-0.1f * intensity, MAX_SCREEN_SHAKE * intensity));
                    // Moving by the change in offset keeps only one offset applied at a time, and
                    // the final Translate removes the last one.
                    transform.Translate(offset - lastOffset);
                    lastOffset = offset;
                    yield return null;
                }
			}
			transform.Translate(-lastOffset);
		}

		private IEnumerator ScreenShake(float amount, float time) {
			var elapsedTime = 0f;
			var lastOffset = Vector3.zero;
			while (elapsedTime < time) {
				elapsedTime += Time.deltaTime;
				var offset = new Vector3(Random.Range(-0.1f, MAX_SCREEN_SHAKE),
				                         Random.Range(-0.1f, MAX_SCREEN_SHAKE),
				                         Random.Range(-0.1f, MAX_SCREEN_SHAKE));
				transform.Translate(offset - lastOffset);
				lastOffset = offset;
				yield return new WaitForEndOfFrame();
			}
			transform.Translate(-lastOffset);
		}
		private IEnumerator SwapSpline2D(Spline2D spline2D, float TOTAL_TRANSITION_TIME = 1f) {
			var currentTime = 0f;
			// Set before the first yield, so FixedUpdate starts blending right away.
			nextSpline = spline2D;

			while (currentTime < TOTAL_TRANSITION_TIME) {
				currentTime += Time.deltaTime;
				splineWeight = currentTime / TOTAL_TRANSITION_TIME;
				yield return null;
			}
			CurrentSpline = nextSpline;
			nextSpline = null;
		}
	}
}
