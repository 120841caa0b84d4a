/*
 * Controls one N-back slot as the player runs past it. Once the manager sets the GemSet flag, the
 * slot reveals its gem when the player is within two seconds of running distance. Touching the gem
 * reports a true or false positive to NBackGameManager.RegisterResponse, depending on whether the
 * slot's trial is a target. Passing behind the player untouched reports a false negative for a
 * target, or a true negative when a gem is still attached.
 */
using DorbeDex.Assessments.Enumerators;
using DorbeDex.Assessments.Scene;
using Lameback;
using DorbeDex.Garrerix.Attributes;
using DorbeDex.Garrerix.Audio;
using DorbeDex.Garrerix.Collection;
using DorbeDex.Garrerix.Scene;
using UnityEngine;
using RALNOFEN.Utility;
using StimulusType = Lameback.StimulusType;

namespace DorbeDex.Garrerix.NBack {
	public class NBackObjControl : MonoBehaviour {
		[SerializeField]
		[EnumFlags]
		public NBackObjectState state;

		public StimulusType stimulusType = StimulusType.MAX;
		public Mineral mineralType = Mineral.None;

		public const float REVEAL_TIME = 2f;

		public float Volume { get; set; } = 1f;
		public AudioClip RevealSound { protected get; set; }
		public bool CheatMode { get; set; }
		public double RevealTimeAbsolute { get; private set; }

		private bool wasTouched;
		private bool behindPlayer;

		/// <summary>
		/// True when a target was touched or a non-target was left alone. For example, untouched
		/// and not a target gives wasTouched false == IsTarget false, which is true.
		/// </summary>
		public bool AnsweredCorrectly => wasTouched == IsTarget;
		public bool IsTarget => stimulusType == StimulusType.Target;

		protected Collider2D collider2D;

		private LevelSoundAsset soundAsset;

		public void Awake() {
			soundAsset = FindAnyObjectByType<SoundAssetProvider>().GetSoundAsset();
			collider2D = GetComponent<Collider2D>();
		}

		private void Update() {
			// Nothing advances while time is frozen, so reveals and misses wait for the game to
			// unpause.
			if(Time.timeScale <= 0) {
				return;
			}

			UpdateReveal();
			if(!behindPlayer) {
				// leaving the screen
				if(collider2D.bounds.max.x < Player.instance.collider2D.bounds.min.x) {
					behindPlayer = true;
					if(!wasTouched) {
						if(IsTarget) {
							OneShotAudio.Play2DClip(soundAsset.nbackFailFeedback, soundAsset.GetRandomNbackFailFeedbackVolume());
							LootManager.CollectUnsuccessfully( transform.GetChild(0).GetComponent<Collectible>(), true );
							NBackGameManager.RegisterResponse(ResponseType.FalseNegative, this);
						} else if(transform.childCount > 0) {
							LootManager.CollectNeutral(transform.GetChild(0).GetComponent<Collectible>());
							NBackGameManager.RegisterResponse(ResponseType.TrueNegative, this);
						}
					}
				}
			}
		}

		private void OnTriggerExit2D(Collider2D other) {
			if(behindPlayer && other.CompareTag("MainCamera")) {
				if((state & NBackObjectState.GemSet) != 0) {
					// Only this component is destroyed once the passed slot leaves the camera
					// trigger; the GameObject stays.
					Destroy(this);
				}
			}
		}

		public void GemCollidedWithPlayer() {
			wasTouched = true;
			if(IsTarget) {
				SoundEffectsSystem.Play(soundAsset.nbackCorrectFeedback, transform.position, 1f, soundAsset.GetRandomNbackCorrectFeedbackVolume(), 0f);
				LootManager.CollectSuccessfully(transform.GetChild(0).GetComponent<Collectible>(), true);
			} else {
				SoundEffectsSystem.Play(soundAsset.nbackFailFeedback, transform.position, 1f, soundAsset.GetRandomNbackFailFeedbackVolume(), 0f);
				LootManager.CollectUnsuccessfully(transform.GetChild(0).GetComponent<Collectible>(), true);
			}
			// Detaches the gem from the slot before the response is reported.
			transform.GetChild(0).SetParent(null);
			NBackGameManager.RegisterResponse(IsTarget ? ResponseType.TruePositive : ResponseType.FalsePositive, this);
		}

		private void UpdateReveal() {
			if(((state & NBackObjectState.GemSet) != 0) && (state & NBackObjectState.Revealed) == 0) {
				// The reveal distance is running speed times REVEAL_TIME. At speed 5, the gem
				// reveals when the slot is 10 units or less ahead. The Revealed flag keeps it from
				// firing twice.
				float triggerDistance = Player.instance.runningSpeed * REVEAL_TIME;
				if(transform.position.x - Player.instance.transform.position.x <= triggerDistance) {
					// reveal
					GetComponent<Animator>().SetTrigger("Reveal");
					SoundEffectsSystem.Play(RevealSound, transform.position, 1f, Volume, 0);
					transform.GetChild(0).gameObject.SetActive(true);
					// In cheat mode, non-target gems are faded to half alpha so targets stand out.
					if(CheatMode && !IsTarget) {
						SpriteRenderer sprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
						Color c = sprite.color;
						c.a = 0.5f;
						sprite.color = c;
					}
					state |= NBackObjectState.Revealed;
					RevealTimeAbsolute = Epoch.Time;
				}
			}
		}
	}
}
