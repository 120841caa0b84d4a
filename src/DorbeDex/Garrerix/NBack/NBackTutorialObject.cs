/*
 * Standalone tutorial gem that teaches the N-back rule without the manager. It spawns its own gem
 * from a prefab, reveals it as the player approaches, and judges touches and misses against the
 * serialized shouldBePickedUp flag. A wrong touch or a missed required gem plays fail feedback and
 * invokes actionsOnFailure. After that it either damages the player and queues a reset that
 * respawns the gem, or shows a red, half-filled progress indicator. Correct pickups advance a
 * three-section green progress bar that wraps to empty when full. The static playerResetting flag,
 * shared by all tutorial objects, blocks touches from a wrong touch until ForceRegenerate clears
 * it.
 */
using UnityEngine;
using RALNOFEN.Core;
using System;
using DorbeDex.Garrerix.Collection;
using DorbeDex.Assessments.Enumerators;
using DorbeDex.Garrerix.UI;
using DorbeDex.Garrerix.Attributes;
using DorbeDex.Garrerix.Scene;
using DorbeDex.Garrerix.Audio;

namespace DorbeDex.Garrerix.NBack{
	public class NBackTutorialObject : MonoBehaviour {
		//Gem variables
		[SerializeField]
		private GameObject gemPrefab;

		[SerializeField]
		protected bool shouldBePickedUp;

		[SerializeField]
		protected bool retryOnFailure = true;

		[SerializeField]
		NBackGem.CollectionMode collectionMode = NBackGem.CollectionMode.Triggerable;

		public const float REVEAL_TIME = 2f;

		//Gem state
		private bool behindPlayer;
		protected bool wasTouched;
		protected bool isRevealed;

		protected NBackGem nbackGem;
		protected Mineral gemType;
		private Collider2D gemCollider;
		private Animator animator;

		private const float DEFAULT_PROGRESS = 0f;
		private const int DEFAULT_SUCCESS_SECTIONS = 3;
		private const int DEFAULT_FAIL_SECTIONS = 2;

        private const string REVEAL_ANIM_KEY = "Reveal";
        private const string RESET_ANIM_KEY = "Reset";

		public UnityEngine.Events.UnityEvent actionsOnFailure;

		private static bool playerResetting = false;
		private LevelSoundAsset soundAsset;

		private void Awake() {
			soundAsset = FindAnyObjectByType<SoundAssetProvider>().GetSoundAsset();

			// The gem is parented here at this object's position, and the handler is subscribed
			// before anything can collect it.
			nbackGem = Instantiate(gemPrefab, transform.position, Quaternion.identity, transform).GetComponent<NBackGem>();
			nbackGem.onCollection += GemCollidedWithPlayer;
			nbackGem.SetCollectionMode(collectionMode);

			gemType = nbackGem.type;
			gemCollider = GetComponent<Collider2D>();
			animator = GetComponent<Animator>();
		}

		/// <summary>
		/// In the editor, a prefab without NBackGem is rejected and cleared, so Awake's
		/// GetComponent&lt;NBackGem&gt; has something to find.
		/// </summary>
		private void OnValidate() {
			if(gemPrefab != null && gemPrefab.GetComponent<NBackGem>() == null) {
				Debug.LogError($"The gem prefab must have a script of type {typeof(NBackGem)} attached. Try searching for \"mineral\" and using one of those prefabs.");
				gemPrefab = null;
			}
		}

		private void Update() {
			if(Time.timeScale <= 0) {
				return;
			}

			UpdateReveal();
			if(!behindPlayer) {
				// leaving the screen
				if(gemCollider.bounds.max.x < Player.instance.collider2D.bounds.min.x) {
					behindPlayer = true;
					if(shouldBePickedUp && !wasTouched) {
						SoundEffectsSystem.PlayUnscaled(soundAsset.nbackFailFeedback, transform.position, 1f, soundAsset.GetRandomNbackFailFeedbackVolume());
						LootManager.CollectUnsuccessfully(nbackGem, true);
						
						actionsOnFailure.Invoke();
						// On retry, the player takes 1 damage. Reset begin runs ResetNBackObject,
						// which respawns the gem and disables this component; reset end enables it
						// again.
						if(retryOnFailure) {
							Player.instance.Damage(1);
							Player.instance.AddResetBeginEvent(new UnityEngine.Events.UnityAction(ResetNBackObject));
							Player.instance.AddResetEndEvent(new UnityEngine.Events.UnityAction(() => {
								this.enabled = true;
							}));
						} else {
							// Without retry, the bar shows 2 sections filled to half in red.
							ProgressIndicator.numSections = 2;
							ProgressIndicator.progressAmount = .5f;
							ProgressIndicator.color = ProgressColor.Red;
							ProgressIndicator.ShowRedIndicator(true);
						}
					}
				}
			}
		}

		public void GemCollidedWithPlayer() {
			if(!playerResetting) {
				wasTouched = true;
				if(shouldBePickedUp) {
					SoundEffectsSystem.PlayUnscaled(soundAsset.nbackCorrectFeedback, transform.position, 1f, soundAsset.GetRandomNbackCorrectFeedbackVolume());
					LootManager.CollectSuccessfully(nbackGem, true);

					// deal with progress
					if(ProgressIndicator.numSections != DEFAULT_SUCCESS_SECTIONS) {
						ProgressIndicator.progressAmount = DEFAULT_PROGRESS;
						ProgressIndicator.numSections = DEFAULT_SUCCESS_SECTIONS;
					}

					// Each correct pickup adds a third, going 0, then 1/3, then 2/3. Once the
					// amount reaches 1, it resets to 0.
					ProgressIndicator.progressAmount += (1f / DEFAULT_SUCCESS_SECTIONS);
					if(ProgressIndicator.progressAmount >= 1) {
						ProgressIndicator.progressAmount = DEFAULT_PROGRESS;
					}

					ProgressIndicator.color = ProgressColor.Green;
					ProgressIndicator.ShowRedIndicator(false);
				} else {
					// player is touching an object that they shouldn't touch
					playerResetting = true;
					SoundEffectsSystem.PlayUnscaled(soundAsset.nbackFailFeedback, transform.position, 1f, soundAsset.GetRandomNbackFailFeedbackVolume());
					LootManager.CollectUnsuccessfully(nbackGem, true);

					actionsOnFailure.Invoke();
					if(retryOnFailure) {
						Player.instance.Damage(1);
						Player.instance.AddResetBeginEvent(new UnityEngine.Events.UnityAction(ResetNBackObject));
						Player.instance.AddResetEndEvent(new UnityEngine.Events.UnityAction(() => {
							this.enabled = true;
						}));
					} else {
						ProgressIndicator.numSections = 2;
						ProgressIndicator.progressAmount = .5f;
						ProgressIndicator.color = ProgressColor.Red;
						ProgressIndicator.ShowRedIndicator(true);
					}
				}
			}
		}

		private void UpdateReveal() {
			if(!isRevealed) {
				// Uses the same reveal distance rule as the N-back slots: running speed times two
				// seconds ahead of the player.
				float triggerDistance = Player.instance.runningSpeed * REVEAL_TIME;
				if(transform.position.x - Player.instance.transform.position.x <= triggerDistance) {
					// reveal
					animator.SetTrigger(REVEAL_ANIM_KEY);
					PlayRevealSound();
					isRevealed = true;
				}
			}
		}

		/// <summary>
		/// Reveals at once, whatever the distance. Setting isRevealed stops UpdateReveal from
		/// playing the animation and sound again.
		/// </summary>
		public void ForceReveal()
        {
			animator.SetTrigger(REVEAL_ANIM_KEY);
			PlayRevealSound();
			isRevealed = true;
		}

		private void PlayRevealSound() {
			// The reveal clip is picked from the gems audio set by mineral index. If the set is
			// missing or has no clip at that index, nothing plays.
			if(soundAsset.gemsAudioSet != null && (int)gemType < soundAsset.gemsAudioSet.audioClips.Count) {
				SoundEffectsSystem.PlayUnscaled(soundAsset.gemsAudioSet.audioClips[(int)gemType], transform.position, 1f, soundAsset.gemsAudioSet.Volume);
			}
		}

		/// <summary>
		/// Respawns the gem only if it was touched, and then makes it one that must be picked up.
		/// The reset animation, the reveal and touch flags, and the shared playerResetting flag are
		/// cleared in every case.
		/// </summary>
		public void ForceRegenerate() {
			if(wasTouched) {
				if(nbackGem) {
					nbackGem.onCollection -= GemCollidedWithPlayer;
					GameObject.Destroy(nbackGem.gameObject);
				}
				nbackGem = Instantiate(gemPrefab, transform.position, Quaternion.identity, transform).GetComponent<NBackGem>();
				// Only Triggerable is switched on here, so Tappable keeps whatever setting the
				// prefab has.
				nbackGem.GetComponent<Triggerable>().enabled = true;
				nbackGem.onCollection += GemCollidedWithPlayer;
				shouldBePickedUp = true;
				behindPlayer = false;
			}

			animator.SetTrigger(RESET_ANIM_KEY);
			isRevealed = false;
			playerResetting = false;
			wasTouched = false;
		}

		public void MoveTutorialGem() {
			transform.position = new Vector3(35.24f, -6.63f, -18.6f);
		}

		/// <summary>
		/// Runs at the start of a player reset. It replaces the gem, refreshes gemType for the
		/// reveal sound, and clears the flags. It then disables this component so Update stops
		/// until the reset-end listener enables it again.
		/// </summary>
		private void ResetNBackObject() {
			animator.SetTrigger(RESET_ANIM_KEY);
			if(nbackGem) {
				nbackGem.onCollection -= GemCollidedWithPlayer;
				GameObject.Destroy(nbackGem.gameObject);
			}
			nbackGem = Instantiate(gemPrefab, transform.position, Quaternion.identity, transform).GetComponent<NBackGem>();
			nbackGem.GetComponent<Triggerable>().enabled = true;
			nbackGem.onCollection += GemCollidedWithPlayer;
			gemType = nbackGem.type;
			wasTouched = false;

			isRevealed = false;
			behindPlayer = false;
			this.enabled = false;
		}
	}
}
