/*
 * Drives the runner's player character: FixedUpdate moves it right at runningSpeed, while Update
 * chooses that speed, reads mouse or touch input to jump, and tracks ground contact for the
 * animator. Lives, damage, checkpoints and the warp coroutines share the warping flag, which
 * blocks jumps, damage and camera or floor resets while a warp plays. Pausing comes from
 * pauseActions, pauseActionsAndPhysx and GameModeManager.IsPaused, all funnelled through
 * RefreshPauseState, which also sets GarrerixCamera's speed and the rigidbody constraints. Awake
 * must run before Start and Initialize, since both use components it caches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DorbeDex.Garrerix.Collection;
using DorbeDex.Garrerix.Scene;
using DorbeDex.Garrerix.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.LowLevel;

namespace DorbeDex.Garrerix
{
    public class Player : MonoBehaviour
    {
        public enum AnimatorParams { Jumped, InAir, Hurt, RunSpeed, GravitySwap }
        /// <summary>
        /// Hashes are in enum order, so AnimParamIDs[(int)param] finds the ID; a new enum member
        /// needs a matching entry at the same position.
        /// </summary>
        public static int[] AnimParamIDs = {
            Animator.StringToHash(nameof(AnimatorParams.Jumped)),
            Animator.StringToHash(nameof(AnimatorParams.InAir)),
            Animator.StringToHash(nameof(AnimatorParams.Hurt)),
            Animator.StringToHash(nameof(AnimatorParams.RunSpeed)),
            Animator.StringToHash(nameof(AnimatorParams.GravitySwap))
        };

        public Collider2D collider2D { get; private set; }

        /// <summary>
        /// How much left of the screen the player initially is
        /// </summary>
        public float initFixedLeftPos = 6f;

        /// <summary>
        /// Base horizontal speed; Initialize overwrites it, and runningSpeed returns to it whenever
        /// nothing is paused.
        /// </summary>
        private float maxRunningSpeed { get; set; } = 4f;
        private float jumpingSpeed = 14f;
        /// <summary>
        /// Multiplies only the delayed ground jump; jumps started in the air use 1.
        /// </summary>
        [SerializeField] private float groundJumpMultiplier = 1f;

        [SerializeField]
        private TeleportEffect teleportEffect;
        private PlayerSounds playerSounds { get; set; }
        public Material sharedMaterial;
        /// <summary>
        /// One-shot listeners: each list is cleared after firing during a checkpoint reset, and
        /// both are cleared when a new checkpoint is set.
        /// </summary>
        UnityEvent onResetBegin = new UnityEvent();
        UnityEvent onResetEnd = new UnityEvent();
        /// <summary>
        /// Points to the most recently awakened Player.
        /// </summary>
        public static Player instance;
        Transform leftCameraColliderTransform;
        Animator animator;

        Rigidbody2D playerRigidbody;

        Vector3 lastCheckpoint;

        bool warping;

        /// <summary>
        /// Toggled by Flip; it selects the ceiling layer as ground and negates the jump velocity.
        /// </summary>
        bool gravityFlipped = false;
        bool playerIsInvincible = false;
        private float _runningSpeed;

        private bool _pausedActions;
        private bool _pausedActionsAndPhysx;

        private const float pushBackRecoverySpeed = 0.5f;

        /// <summary>
        /// onGround stays true until this many consecutive ground checks miss: counts 1 to 4 still
        /// read as grounded, and the fifth miss does not.
        /// </summary>
        private const int OFF_GROUND_THRESHOLD = 5;

        int offGroundCount = 0;

        bool touchingObstacle = false;

        /// <summary>
        /// Seconds between the jump trigger and the actual upward velocity when jumping from the
        /// ground.
        /// </summary>
        const float JumpDelay     = 0.2f;

        /// <summary>
        /// When set, non-tutorial damage still plays the hurt animation but leaves numLives
        /// unchanged.
        /// </summary>
        public bool UnlimitedHearts;
        
        public float runningSpeed
        {
            get => _runningSpeed;
            set
            {
                // Animator RunSpeed is written only when the value actually changes.
                if (_runningSpeed != value)
                {
                    _runningSpeed = value; // set first so we can have backward dependencies
                    animator.SetFloat(AnimParamIDs[(int) AnimatorParams.RunSpeed], _runningSpeed);
                }
            }
        }

        public bool pauseActions
        {
            get => _pausedActions;
            // Each setter re-evaluates the combined pause state immediately, updating speed,
            // camera and constraints.
            set { _pausedActions = value; RefreshPauseState(); }
        } 
        public bool pauseActionsAndPhysx
        {
            get => _pausedActionsAndPhysx;
            set { _pausedActionsAndPhysx = value; RefreshPauseState(); }
        } 

        public bool onGround => offGroundCount < OFF_GROUND_THRESHOLD;

        #region Setup and Teardown
        /// <summary>
        /// Caches components and registers the pause handlers that OnDestroy removes.
        /// </summary>
        private void Awake()
        {
            instance = this;
            animator = GetComponent<Animator>();
            collider2D = GetComponent<Collider2D>();
            playerSounds = GetComponent<PlayerSounds>();
            playerRigidbody = GetComponent<Rigidbody2D>();
            // Clones the assigned material so edits made through sharedMaterial affect only this
            // player's sprites, which Start points at the clone.
            sharedMaterial = new Material(sharedMaterial);
            GameModeManager.GamePaused  += OnPause;
            GameModeManager.GameUnpaused += OnUnpause;
        }

        /// <summary>
        /// Places the player initFixedLeftPos units right of the camera's left collider. GarrerixCamera
        /// must already exist at this point.
        /// </summary>
        void Start()
        {
            if (!leftCameraColliderTransform)
            {
                leftCameraColliderTransform = GarrerixCamera.instance.LeftCollider.transform;
            }

            if (leftCameraColliderTransform)
            {
                transform.position = new Vector3(leftCameraColliderTransform.position.x + initFixedLeftPos, transform.position.y, transform.position.z);
            }
            else
            {
                Debug.LogError("No leftCameraCollider found");
            }
            // Only renderers under the first child are switched to the cloned material, so the
            // transform must have at least one child.
            foreach (SpriteRenderer sr in transform.GetChild(0).GetComponentsInChildren<SpriteRenderer>())
            {
                sr.sharedMaterial = sharedMaterial;
            }
            // The starting position becomes the initial checkpoint.
            lastCheckpoint = transform.position;
            // The warp-in sets warping, so input and damage are ignored for its first 0.8335 s.
            StartCoroutine(_WarpIn());

            runningSpeed = _runningSpeed;
        }

        /// <summary>
        /// Pushes new speeds and gravity, then refreshes the pause state so runningSpeed and the
        /// camera take the new maxRunningSpeed at once unless paused.
        /// </summary>
        public void Initialize(float moveSpeed, float jumpSpeed, float gravityScale)
        {
            maxRunningSpeed = moveSpeed;
            jumpingSpeed = jumpSpeed;
            playerRigidbody.gravityScale = gravityScale;
            RefreshPauseState();
        }
        #endregion

        #region Core Player Actions

        /// <summary>
        /// Triggers Jumped, waits displayTime, then applies the ground jump with
        /// groundJumpMultiplier.
        /// </summary>
        IEnumerator InitJumpDelay(float displayTime)
        {
            animator.SetTrigger(AnimParamIDs[(int)AnimatorParams.Jumped]);
            yield return new WaitForSeconds(displayTime);
            Jump(groundJumpMultiplier);
        }

        /// <summary>
        /// Costs one life and bounces the player upward at 1.2 times jump speed; it is used when
        /// the floor collider is touched outside the tutorial.
        /// </summary>
        protected void PlayerFell()
        {
            Damage(1);
            playerRigidbody.linearVelocity = new Vector2(0, jumpingSpeed * 1.2f);
        }
        #endregion

        #region Core Physics ...

        /// <summary>
        /// Horizontal travel moves the rigidbody position by runningSpeed units per second
        /// (Time.deltaTime is the fixed step here), separately from velocity, which jumps set with
        /// x 0.
        /// </summary>
        private void FixedUpdate()
        {
            if (!pauseActions && !pauseActionsAndPhysx && !GameModeManager.IsPaused)
            {
                playerRigidbody.position += new Vector2(runningSpeed * Time.deltaTime, 0);
            }
        }

        /// <summary>
        /// Overlaps the collider's bounding box with the current ground layer, which is the ceiling
        /// when flipped. A hit resets offGroundCount and returns true, and a miss increments the
        /// counter; Update ignores the return value and reads onGround instead.
        /// </summary>
        protected bool UpdatePlayerOnGround()
        {
            // NameToLayer gives a layer index, and shifting 1 by it builds the single-layer mask
            // OverlapAreaAll expects.
            var groundLayer = (LayerMask)(1 << LayerMask.NameToLayer(gravityFlipped ? "RecollectCeiling" : "RecollectGround"));
            var bounds = collider2D.bounds;
            Collider2D[] groundCollisions = Physics2D.OverlapAreaAll(bounds.center - bounds.extents,
                                                                    bounds.center + bounds.extents,
                                                                    groundLayer);

            bool foundGround = groundCollisions.Length != 0;

            if (foundGround)
            {
                offGroundCount = 0;
                return true;
            }

            // We're off the ground
            return ++offGroundCount > OFF_GROUND_THRESHOLD;
        }
        #endregion

        #region Update Management

        /// <summary>
        /// Speed and jump input update only when unpaused, but ground detection and the InAir
        /// parameter update every frame, so InAir keeps tracking while paused.
        /// </summary>
        void Update()
        {
            if (!pauseActions && !pauseActionsAndPhysx && !GameModeManager.IsPaused)
            {
                // Catch-up rule: when the player has fallen behind its home offset from the
                // camera's left collider, for example 5 units instead of initFixedLeftPos 6, it
                // runs pushBackRecoverySpeed faster (4 becomes 4.5) until back in place. This does
                // not apply while it presses against an obstacle or while the camera is not
                // following it.
                if (!touchingObstacle &&
                     ((transform.position - leftCameraColliderTransform.position).x < initFixedLeftPos) &&
                       GarrerixCamera.instance.focusedOnPlayer)
                {
                    runningSpeed = maxRunningSpeed + pushBackRecoverySpeed;
                }
                else
                {
                    runningSpeed = maxRunningSpeed;
                }

                UpdateJump();
            }

            UpdatePlayerOnGround();

            animator.SetBool(AnimParamIDs[(int) AnimatorParams.InAir], !onGround);
        }
        #endregion

        #region Collision Management

        /// <summary>
        /// Obstacle contact frees X so the obstacle can push the player back; contact with the
        /// current ground layer records the platform tag and impact speed for landing sounds.
        /// </summary>
        void OnCollisionEnter2D(Collision2D col)
        {
            if (col.gameObject.CompareTag("Obstacle"))
            {
                touchingObstacle = true;
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            } else if(col.gameObject.layer == LayerMask.NameToLayer(gravityFlipped ? "RecollectCeiling" : "RecollectGround"))
            {
                playerSounds.currentPlatformTag = col.gameObject.tag;
                playerSounds.SetLandingSpeed(col.relativeVelocity.magnitude);
            }
        }

        void OnCollisionExit2D(Collision2D col)
        {
            if (col.gameObject.CompareTag("Obstacle"))
            {
                touchingObstacle = false;
                // Leaving the obstacle locks X again, restoring the constraint set that
                // RefreshPauseState also ends with.
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;
            }
        }

        void OnTriggerExit2D(Collider2D col)
        {
            if (gameObject == null || !gameObject.activeInHierarchy) return; // Added extra handler here, fixed bug with railcross endlines

            // Leaving the camera's trigger while the camera follows the player counts as falling
            // out of view: the tutorial resets to the checkpoint, and otherwise all lives are
            // removed at once.
            if (col.gameObject.CompareTag("MainCamera") && !warping && GarrerixCamera.instance.focusedOnPlayer)
            {
                if (GameModeManager.isTutorial)
                    ResetToLastCheckpoint();
                else
                    numLives = 0; // Already handled in level manager check for 0 lives. Moving this down causes unhandled end level state
            }
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            if (gameObject == null || !gameObject.activeInHierarchy) return; // Added extra handler here, fixed bug with railcross endlines
            // Touching the floor collider resets and bounces the player in the tutorial, and
            // outside it costs a life while any remain. Spikes deal damage on any trigger entry,
            // independent of the floor check.
            if (col.name == "floorCollider" && GarrerixCamera.instance.focusedOnPlayer)
            {
                if (GameModeManager.isTutorial && !warping)
                {
                    if (!warping)
                    {
                        ResetToLastCheckpoint();
                        GetComponent<Rigidbody2D>().linearVelocity = new Vector2(0, jumpingSpeed * 1.2f);
                    }
                }
                else if(numLives > 0) // Don't fall infinitely
                {
                    PlayerFell();
                }
            }

            if (col.CompareTag("Spike"))
            {
                Damage(1);
            }
        }
        #endregion
        #region Jumping
        /// <summary>
        /// Returns true when any event-system raycast hit at the screen position is in this
        /// player's scene and not on the Ignore Raycast layer, so taps on such UI do not jump.
        /// </summary>
        bool UIObjectAtPosition(Vector2 screenPosition)
        {
            var ped = new PointerEventData(EventSystem.current);
            ped.position = screenPosition;
            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(ped, results);

            // NameToLayer returns a layer index, which is compared directly with each hit object's
            // layer.
            int ignoreRaycastLayerMask = LayerMask.NameToLayer("Ignore Raycast");
            for (int i = 0; i < results.Count; ++i)
            {
                if (results[i].gameObject.layer != ignoreRaycastLayerMask) // e.g. Touch Hint greenscreen
                {
                    // Only block for Canvas UI, Input etc in the same scene
                    if (results[i].gameObject.scene == gameObject.scene)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Called from Update only when unpaused. Input consumed by CollectibleHandler, the current
        /// game manager or UI never starts a jump. A ground jump plays the trigger and launches
        /// after JumpDelay, while an air jump launches at once, so repeated taps in the air keep
        /// resetting the y velocity.
        /// </summary>
        void UpdateJump()
        {
            if (numLives <= 0 || warping) return;

            if (!Application.isMobilePlatform)
            {
                // If any handler reports the mouse as consumed, or the cursor is over UI, no jump
                // is checked this frame.
                if (CollectibleHandler.HandleMouseInput() ||
                    (GameModeManager.CurrentGameManager != null && GameModeManager.CurrentGameManager.HandleMouseInput()) ||
                    UIObjectAtPosition(Input.mousePosition))
                {
                    return;
                }

                if (!pauseActions && Input.GetMouseButtonDown(0))
                {
                    animator.SetTrigger(AnimParamIDs[(int) AnimatorParams.Jumped]);
                    // For ground jumps the Jumped trigger is set here and again in InitJumpDelay.
                    if (onGround)
                        StartCoroutine(InitJumpDelay(JumpDelay));
                    else
                        Jump();
                }
            }
            else
            {
                // At most one jump per frame: the first unhandled touch in its Began phase wins,
                // and later touches are still offered to the handlers.
                bool firstTouchPerformed = false;
                
                foreach(var touch in Input.touches)
                {
                    // A touch the collectible handler takes is not passed to the game manager or
                    // the UI test.
                    if (CollectibleHandler.HandleTouchInput(touch))
                        continue;
                    
                    var handled = GameModeManager.CurrentGameManager != null && 
                                  GameModeManager.CurrentGameManager.HandleTouchInput(touch);
                    
                    handled     |= UIObjectAtPosition(touch.position);

                    if (!handled && !firstTouchPerformed && !pauseActions && touch.phase == TouchPhase.Began)
                    {
                        firstTouchPerformed = true;
                        animator.SetTrigger(AnimParamIDs[(int) AnimatorParams.Jumped]);
                        if (onGround)
                        {
                            StartCoroutine(InitJumpDelay(JumpDelay));
                        }
                        else
                        {
                            Jump();
                        }
                    }
                }
            }
        }

        public void Jump(float jumpSpeedMultiplier = 1f)
        {
            // Sets velocity outright, replacing any fall speed; x is 0, and the sign follows
            // gravity so the jump leaves the current ground surface.
            GetComponent<Rigidbody2D>().linearVelocity = new Vector2(0, jumpingSpeed * jumpSpeedMultiplier * (gravityFlipped ? -1 : 1));
        }
        #endregion

        #region Died and Resetting

        /// <summary>
        /// Tutorial damage never costs lives; it triggers a checkpoint reset unless the player is
        /// warping or invincible. Elsewhere the Hurt parameter acts as a guard, so hits during the
        /// hurt state or a warp are ignored. One hit with dmg 1 takes 3 lives to 2.
        /// </summary>
        public void Damage(int dmg = 1)
        {
            if (GameModeManager.isTutorial)
            {
                if (!warping && !playerIsInvincible)
                {
                    ResetToLastCheckpoint();
                }
                return;
            }
            
            bool alreadyHurt = animator.GetBool(AnimParamIDs[ (int) AnimatorParams.Hurt]); 
            if (!warping && !alreadyHurt)
            {
                if (!UnlimitedHearts)
                {
                    numLives -= dmg;
                }

                // Trigger the hurt animation to start the core 'paused' gameplay loop
                animator.SetTrigger(AnimParamIDs[(int) AnimatorParams.Hurt]);
            }
        }

        /// <summary>
        /// Refills lives to the maximum of 3.
        /// </summary>
        public void Heal()
        {
            numLives = 3;
        }

        public void Heal(int additionalHearts)
        {
            numLives += additionalHearts;
            // Caps lives at 3: 2 lives plus 2 hearts gives 3.
            numLives = Mathf.Min(numLives, 3);
        }

        public event Action<int> NumLivesChanged;
        int _numLives = 3;
        /// <summary>
        /// Setting the same value does nothing. A change updates the health indicator, then raises
        /// NumLivesChanged with the new count.
        /// </summary>
        public int numLives
        {
            get
            {
                return _numLives;
            }
            set{
                if( value == _numLives)
                {
                    return;
                }
                
                _numLives = value;
                ProgressIndicator.SetHealthIndicator(_numLives);
                NumLivesChanged?.Invoke(_numLives);
            }
        }


        #endregion

        #region Warping

        /// <summary>
        /// Marks warping for the first 0.8335 s, then waits the same time again, so a caller
        /// yielding on it waits 1.667 s in total. The visual effect starts only when both the
        /// teleport effect and the material are assigned.
        /// </summary>
        IEnumerator _WarpIn()
        {
            const float warpTime = 0.8335f;
            warping = true;

            if( playerSounds) playerSounds.PlayWarpInClip();

            if (teleportEffect && sharedMaterial)
            {
                teleportEffect.gameObject.SetActive(true);
                teleportEffect.BeginEffect(true);
            }

            yield return new WaitForSeconds(warpTime);
            warping = false;
            yield return new WaitForSeconds(warpTime);
        }

        /// <summary>
        /// Plays the warp-out, then leaves warping set so the player stays inert; callers can yield
        /// on the returned Coroutine.
        /// </summary>
        public Coroutine WarpOutFinal()
        {
            return StartCoroutine(_WarpOutFinal());
        }

        IEnumerator _WarpOutFinal()
        {
            yield return _WarpOut();
            // _WarpOut clears warping on return, so it is set again to keep input and damage
            // blocked.
            warping = true;
        }

        /// <summary>
        /// Holds warping true for the full 1.667 s of the warp-out effect and sound.
        /// </summary>
        IEnumerator _WarpOut()
        {
            const float warpTime = 1.667f;

            warping = true;

            if( playerSounds) playerSounds.PlayWarpOutClip();
            if (teleportEffect)
            {
                teleportEffect.gameObject.SetActive(true);
                teleportEffect.BeginEffect(false);
            }

            yield return new WaitForSeconds(warpTime);

            warping = false;
        }

        public void WarpTo(Vector3 position)
        {
            StartCoroutine(_WarpTo(position));
        }

        /// <summary>
        /// Warps out (1.667 s), moves, then warps in (1.667 s), about 3.3 s in total.
        /// </summary>
        IEnumerator _WarpTo(Vector3 position)
        {
            yield return _WarpOut();
            transform.position = position;
            yield return _WarpIn();
        }

        /// <summary>
        /// Starts the reset only while the object is active, since StartCoroutine needs an active
        /// GameObject.
        /// </summary>
        public void ResetToLastCheckpoint()
        {
            if (gameObject != null && gameObject.activeInHierarchy) // Added extra handler here, fixed bug with railcross endlines
                StartCoroutine(_ResetToLastCheckpoint());
        }

        IEnumerator _ResetToLastCheckpoint()
        {
            yield return _WarpOut();

            //tp player back to last checkpoint
            warping = true;
            // warping is set again just above because _WarpOut cleared it; it stays set through
            // the 1 s pause until _WarpIn finishes.
            transform.position = lastCheckpoint;
            // Begin listeners fire once after the move and are then dropped, and end listeners do
            // the same after the warp-in, so each registration lasts for one reset.
            onResetBegin.Invoke();
            onResetBegin.RemoveAllListeners();

            GarrerixCamera.instance.FocusOnPlayer();

            // A full reset takes about 1.667 + 1 + 1.667 s.
            yield return new WaitForSeconds(1f);

            yield return _WarpIn();

            onResetEnd.Invoke();
            onResetEnd.RemoveAllListeners();

        }
        #endregion

        #region Pausing
        private void OnPause()
        {
            RefreshPauseState();
        }

        private void OnUnpause()
        {
            RefreshPauseState();
        }

        /// <summary>
        /// Any of the three pause sources stops horizontal running and the camera scroll. When all
        /// are clear, both return to maxRunningSpeed together, so player and camera keep the same
        /// pace. Only pauseActionsAndPhysx or a game pause also freezes the rigidbody completely;
        /// pauseActions alone leaves vertical physics running.
        /// </summary>
        private void RefreshPauseState()
        {
            if (_pausedActions || _pausedActionsAndPhysx || GameModeManager.IsPaused)
            {
                // See the FixedUpdateFrame for how this effects the Physics and Animator
                // Players up and down movement within the gameplay is still responsive
                runningSpeed = 0;

                GarrerixCamera.instance.SetSpeed(0);
            }
            else
            {
                runningSpeed = maxRunningSpeed;
                
                GarrerixCamera.instance.SetSpeed(maxRunningSpeed);
            }


            // Scenario 1: The player is hit on the rail bed, falls, y position goes negative, and Camera cone changes to falling collider, gives errors if we don't freeze y
            // Scenario 2: If we freeze y, and the player is hit, we can validate positive fixed update gran positions, which then causes the player to stop completely without this
            if (_pausedActionsAndPhysx || GameModeManager.IsPaused)
            {
                playerRigidbody.constraints = RigidbodyConstraints2D.FreezePositionY |
                                              RigidbodyConstraints2D.FreezePositionX |
                                              RigidbodyConstraints2D.FreezeRotation;

                return;
            }
            else
            {
                // Triggering this constraints update resets the yaw velocity
                playerRigidbody.constraints = RigidbodyConstraints2D.None;
                // The final state frees Y only, matching the constraints set on leaving an
                // obstacle.
                playerRigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
                playerRigidbody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;
            }
        }
        #endregion
        
        /// <summary>
        /// Listeners registered here run on the next checkpoint reset only, and are discarded if
        /// SetCheckpoint runs first.
        /// </summary>
        public void AddResetBeginEvent(UnityAction action)
        {
            onResetBegin.AddListener(action);
        }

        public void AddResetEndEvent(UnityAction action)
        {
            onResetEnd.AddListener(action);
        }

        /// <summary>
        /// Replacing the checkpoint drops any pending reset listeners, then optionally refills
        /// lives to 3.
        /// </summary>
        public void SetCheckpoint(Vector3 position, bool healPlayer)
        {
            onResetBegin.RemoveAllListeners();
            onResetEnd.RemoveAllListeners();

            lastCheckpoint = position;

            if (healPlayer) Heal();
        }

        /// <summary>
        /// Uses the same x rule as Start, the camera's left collider plus initFixedLeftPos, and
        /// keeps the current y and z. It returns Vector3.zero and logs an error when no collider is
        /// cached.
        /// </summary>
        public Vector3 GetDesiredPosition ()
        {
            if (leftCameraColliderTransform)
            {
                return new Vector3(leftCameraColliderTransform.position.x + initFixedLeftPos, transform.position.y, transform.position.z);
            }
            
            Debug.LogError("No leftCameraCollider found");
            return Vector3.zero;
        }

        /// <summary>
        /// Only the tutorial branch of Damage reads this flag.
        /// </summary>
        public void MakePlayerInvincible(bool setInv)
        {
            playerIsInvincible = setInv;
        }

        /// <summary>
        /// Negating gravityScale and toggling gravityFlipped together keeps jump direction and
        /// ground-layer choice in step with gravity; calling Flip twice restores both.
        /// </summary>
        public void Flip()
        {
            playerRigidbody.gravityScale *= -1.0f;
            animator.SetTrigger(AnimParamIDs[(int) AnimatorParams.GravitySwap]);
            gravityFlipped = !gravityFlipped;
        }

        /// <summary>
        /// Unsubscribes the static pause events registered in Awake, so a destroyed player is not
        /// called back.
        /// </summary>
        void OnDestroy()
        {
            GameModeManager.GamePaused   -= OnPause;
            GameModeManager.GameUnpaused -= OnUnpause;
        }
    }
}
