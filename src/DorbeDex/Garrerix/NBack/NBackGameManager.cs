/*
 * Runs an N-back session in a running level. Initialize pauses the game mode, sets the starting N
 * level and music, then enables the chosen difficulty and calls StartGame. StartGame resets the
 * counters, loads and resizes the stimulus set, and queues each NBackObjControl found under the
 * "NBack Objects" scene object. Each AddStim call appends a trial and passes it straight to
 * SetGem, which takes the next queued slot and spawns that trial's gem under it, so trials and
 * slots pair up in the order both were added. When a slot reports a response, the static
 * RegisterResponse updates the shared scoring totals, raises GemFinished and drops the oldest seen
 * slot. Entering the end level or dying sets levelEndTriggered once, after which SetGem hides
 * slots instead of filling them and HandleResponse stops trimming.
 */
using System;
using System.Collections.Generic;
using Lameback;
using TMPro;
using RALNOFEN.Utility;
using RALNOFEN.MonoLegacy;
using RALNOFEN.MonoLegacy.Reward;
using System.Linq;
using DorbeDex.Garrerix.Utility;
using DorbeDex.Garrerix.UI;
using DorbeDex.Garrerix.Collection;
using DorbeDex.Garrerix.Audio;
using DorbeDex.Garrerix.Scene;
using UnityEngine;
using RALNOFEN.Core;
using RALNOFEN.Scripting;
using UnityEngine.UI;
using DorbeDex.Common;
using DorbeDex.Common.BrandingGlobal;
using DorbeDex.Assessments;
using DorbeDex.Assessments.Enumerators;
using DorbeDex.Assessments.Scene;
using CoreTutorial;
using StimulusType = Lameback.StimulusType;

namespace DorbeDex.Garrerix.NBack {
	public class NBackGameManager : GarrerixGameManager {
		public enum AudioSet {
			MineralsGreen, MineralsBlue, MineralsRed, Animals, Instruments, ItemSet1, ItemSet2, ItemSet3, Planets1, Planets2, Sprites, Fungus, Eggs, NonDescriptive, Random, RandomNamed, RandomUnnamed, MAX
		}

		public enum PrefabSet {
			MineralsGreen, MineralsBlue, MineralsRed, Animals, Instruments, ItemSet1, ItemSet2, ItemSet3, Planets1, Planets2, Sprites, Fungus, Eggs, NonDescriptive, Random, RandomNamed, RandomUnnamed, MAX
		}

		public event Action<bool> GemFinished;

		/// <summary>
		/// Finds the scene's manager on first access and caches it. StartGame reads Instance, which
		/// fills the field before RegisterResponse reads the raw instance field.
		/// </summary>
		public static NBackGameManager Instance {
			get {
				if(instance == null) {
					instance = FindObjectOfType<NBackGameManager>();
				}
				return instance;
			}
		}
		private static NBackGameManager instance = null;

		private int maxProgress = 12;
		private int minProgress = -2;
		public bool LevelPopupUseOkButton { get; set; } = true;

		[SerializeField]
		private GameObject nbackQueueHUD;
		[SerializeField]
		private StimulusSetHandler stimSetDefault;
		[SerializeField]
		private int stimSetNumToLoad; //This will be the size of the pool

		[SerializeField]
		private LevelBox levelBox;
		[SerializeField]
		private GreetingBox greetingBox;

		[SerializeField]
		private GeneralTutorialSceneObjectSource tutorialSceneObjectSource;

		private DorbeDex.Garrerix.Scene.EndLevel endLevel;
		private int numTrialsSeen;
		private int numTrialResponses;

		private int progressAmt;
		private int blockNumber;

		private bool levelEndTriggered;
		private StimulusSetHandler stimulusSet;
		private AudioSetHandler audioSetOverride;
		/// <summary>
		/// Stays -1 until StartGame stamps the block start with Epoch.Time; _LogSummaryLine moves
		/// it forward to the current time.
		/// </summary>
		private double blockStartTime = -1;

		private List<StimulusData> trialList = new List<StimulusData>();
		private Queue<NBackObjControl> nBackQueue = new Queue<NBackObjControl>();
		private List<GameObject> seenNBacks = new List<GameObject>();

		//Tracks the separate player profile settings
		private const string highestScorePlayerDataID = "NBackHighestScore";

		private bool levelLoaded = false;

		// scoring metrics
		private static float sumOfNLevels = 0;
		/// <summary>
		/// These totals are static, so every manager shares them and they outlast the object;
		/// StartGame zeroes them at the start of each game.
		/// </summary>
		private static int totalNbackItems = 0;
		private static int totalTargetAndNonTargetPositiveItems = 0;
		private static int numCorrectGemsCollected = 0;

		public int NLevel { get; set; }
		public int MinLevel { get; set; }
		private static int maxLevel = 20;

		/// <summary>
		/// StartGame resizes the stimulus set to this pool size.
		/// </summary>
		private int SetSize { get { return stimSetNumToLoad; } }
		public bool cheatMode { get; set; }

		private LevelSoundAsset soundAsset;
		private MusicManager musicManager;

		/// <summary>
		/// soundAsset and musicManager are fetched first because StartGame reads
		/// soundAsset.gemsAudioSet and SetNLevel uses musicManager. The game mode stays paused
		/// during setup until OnDifficultySelected unpauses it.
		/// </summary>
		public void Initialize(DifficultyClass difficultyClass, int startingNLevel) {
			soundAsset = FindAnyObjectByType<SoundAssetProvider>().GetSoundAsset();
			
			musicManager = FindAnyObjectByType<MusicManager>();

			GameModeManager.Pause();
			GameModeManager.GameMode = GameMode.NBack;

			NLevel = startingNLevel;
			ProgressIndicator.SetLevelValue(startingNLevel);
			ProgressIndicator.Hide();

			soundAsset.PreloadAllNBackBgm();
			musicManager.SetNBackLevel(startingNLevel);

			OnDifficultySelected(difficultyClass);
			return;
		}

		private void OnDifficultySelected(DifficultyClass difficultyClass) {
			levelLoaded = true;
			SceneDifficultyController.EnableLevel(difficultyClass);
			GameModeManager.Unpause();
			StartGame();
		}

		private void StartGame() {
			sumOfNLevels = 0;
			totalNbackItems = 0;
			totalTargetAndNonTargetPositiveItems = 0;
			numCorrectGemsCollected = 0;

			// The working stimulus set comes from StaticSetHandler based on the serialized
			// default, then is resized to SetSize.
			stimulusSet = StaticSetHandler.GetStimulusSet(stimSetDefault);
			audioSetOverride = soundAsset.gemsAudioSet;

			StaticSetHandler.IncrementLevelCount();

			stimulusSet.Resize(SetSize, false);
			
			ProgressIndicator.Show();

			GameModeObserver.NotifyEvent(GameModeEvent.Start);

			// UI
			Instance.nbackQueueHUD.SetActive(cheatMode);

			blockNumber = 0;
			progressAmt = 0;
			blockStartTime = Epoch.Time;
			numTrialResponses = 0;
			numTrialsSeen = 0;

			sumOfNLevels = 0;
			totalNbackItems = 0;
			totalTargetAndNonTargetPositiveItems = 0;
			RefreshCheats();

			levelEndTriggered = false;
			
			// Rebuilds the slot queue in hierarchy order. Children without NBackObjControl are
			// logged and skipped. If "NBack Objects" is missing, the queue stays empty and SetGem
			// does nothing.
			nBackQueue.Clear();
			GameObject nBackObjs = GameObject.Find("NBack Objects");
			if(nBackObjs != null) {
				Transform rootTransform = nBackObjs.transform;
				for(int i = 0; i < rootTransform.childCount; i++) {
					NBackObjControl nboc = rootTransform.GetChild(i).GetComponent<NBackObjControl>();
					if(nboc) {
						nBackQueue.Enqueue(nboc);
					} else {
						Debug.LogWarning("There are children in \"NBack Objects\" that do not have NBackObjControl components.");
					}
				}
			}

			InitializeProgressIndicator();

			endLevel = FindObjectOfType<DorbeDex.Garrerix.Scene.EndLevel>();
		}

		/// <summary>
		/// The index wraps over the stimulus list: with 5 stimuli, index 7 picks stimulus 2. With
		/// an empty list, the int modulo throws DivideByZeroException.
		/// </summary>
		public void AddStim(int index, StimulusType type) {
			StimulusData stimulus = new StimulusData() {
				stimulus = stimulusSet.Stimuli[index % stimulusSet.Stimuli.Count],
				type = type
			};
			trialList.Add(stimulus);

			// Each added trial claims a slot at once, so the trial list and the slot queue advance
			// together.
			SetGem();
		}

		public void SetNLevel(int level) {
			UpdateProgressIndicator(level);
			musicManager.SetNBackLevel(level);
		}

		public void SetProgress(float progress) {
			ProgressIndicator.progressAmount = progress;
		}

		protected override void FillFeedbackModel() {	}

		private float GetNBackElementDuration() {
			
			return 0;
		}

		/// <summary>
		/// Destroys each slot GameObject still in seenNBacks, meaning those not yet answered, and
		/// restarts the trial counters used by SetGem and RefreshCheats.
		/// </summary>
		private void ClearSeenNBacks() {
			foreach(GameObject g in seenNBacks) {
				Destroy(g.gameObject);
			}
			numTrialsSeen = 0;
			numTrialResponses = 0;
		}

		public void UpdateHighestScore() {
			
		}

		public float GetPlayersHighestScore() {
			
			return 0;
		}

		public float GetScore() {
			
			return 0;
		}

		/// <summary>
		/// Marks the slot as decided and adds the current N level to the running sum. For example,
		/// three responses at N=2 and one at N=3 give sumOfNLevels 9 over totalNbackItems 4.
		/// </summary>
		public static void RegisterResponse(ResponseType responseType, NBackObjControl nbackObj) {
			nbackObj.state |= NBackObjectState.DecidedUpon;
			totalNbackItems++;
			sumOfNLevels += instance.NLevel;

			// Any touched gem, whether target or not, counts as collected; missed targets and
			// passed non-targets send false.
			bool correctGemCollected = (responseType == ResponseType.TruePositive || responseType == ResponseType.FalsePositive);

			instance.GemFinished?.Invoke(correctGemCollected);

			// The response count is raised before HandleResponse so that RefreshCheats shifts its
			// window to the new count.
			Instance.numTrialResponses++;
			Instance.HandleResponse();
		}

		private void HandleResponse()
        {
			if(levelEndTriggered) {
				return;
			}

			// Drops the oldest seen slot, relying on responses arriving in the same
			// first-in-first-out order in which SetGem added slots.
			seenNBacks.RemoveAt(0);
			RefreshCheats();
		}

		private static void LogSummaryLine() {
			Instance._LogSummaryLine();
		}

		private void _LogSummaryLine() {
			double blockEndTime = Epoch.Time;
			blockStartTime = blockEndTime;
		}

		/// <summary>
		/// Calling UpdateProgressIndicator with the unchanged NLevel takes its equal-level branch,
		/// so it only redraws the level value without a popup.
		/// </summary>
		private void EndBlockCleanup(int nLevel) {
			progressAmt = 0;
			UpdateProgressIndicator(nLevel);
			ClearSeenNBacks();
			RefreshCheats();
		}

		public void HideNBacks()
        {
			GameObject nBackObjs = GameObject.Find("NBack Objects");
			if(nBackObjs != null) {
				nBackObjs.SetActive(false);
			}
		}

		public override void QuitGame() {	}		

		/// <summary>
		/// The guard makes the end-of-level work run once, even if the player both dies and reaches
		/// the end. Only this path records session data.
		/// </summary>
		public override void NotifyPlayerEnteredEndLevel() {
			if(levelEndTriggered) {
				return;
			}
			
			levelEndTriggered = true;
			RecordEndSessionData();
			EndBlockCleanup(NLevel);
		}

		public override void NotifyPlayerDied() {
			if(levelEndTriggered) {
				return;
			}

			levelEndTriggered = true;
			EndBlockCleanup(NLevel);
		}

		public void SetGem() {
			// With no slots left, the trial just added by AddStim gets no gem.
			if(nBackQueue.Count == 0) {
				return;
			}

			// The slot is dequeued even when no trial is pending; in that case it is deactivated
			// below.
			NBackObjControl nboc = Instance.nBackQueue.Dequeue();
			if(!levelEndTriggered && numTrialsSeen < trialList.Count) {

				// numTrialsSeen is the index of the next unspawned trial. The stimulus must be a
				// GameStimulus, or the cast throws.
				GameObject objectFromInstanceId = Instantiate(((GameStimulus)trialList[numTrialsSeen].stimulus).nbackObjectPrefab, nboc.transform.position, Quaternion.identity);
				NBackGem nbG = objectFromInstanceId.GetComponent<NBackGem>();
				objectFromInstanceId.transform.SetParent(nboc.transform);
				nboc.stimulusType = trialList[numTrialsSeen].type;
				nboc.mineralType = nbG.type;
				nboc.RevealSound = nbG.revealSound;
				nboc.CheatMode = cheatMode;

				// The reveal sound is replaced by the override clip at the mineral's index, but
				// only when the set has a clip at that index.
				if(audioSetOverride != null && (int)nboc.mineralType < audioSetOverride.audioClips.Count) {
					nboc.Volume = audioSetOverride.Volume;
					nboc.RevealSound = audioSetOverride.audioClips[(int)nboc.mineralType];
				}

				// The gem starts hidden; the slot's reveal step activates its first child when the
				// player gets close.
				objectFromInstanceId.SetActive(false);
				// Collecting the gem calls the slot's handler, which reports the response back
				// through RegisterResponse.
				nbG.onCollection += nboc.GemCollidedWithPlayer;
				nbG.SetCollectionMode(NBackGem.CollectionMode.Triggerable);
				objectFromInstanceId.transform.parent = nboc.transform;
				// GemSet turns on reveal in the slot's Update and lets the slot remove its
				// component after it leaves the camera.
				nboc.state |= NBackObjectState.GemSet;
				seenNBacks.Add(nboc.gameObject);
				numTrialsSeen += 1;

				if(tutorialSceneObjectSource != null) {
					tutorialSceneObjectSource.SetEntry("Stim", objectFromInstanceId.gameObject);
				}

				RefreshCheats();
			} else {
				nboc.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Fills up to 8 HUD icons with trials numTrialResponses-7 through numTrialResponses,
		/// clamped to the trial list. For example, 10 responses with 20 trials fill children 0 to 7
		/// with trials 3 to 10. With 2 responses and 5 trials, children 0 to 2 get trials 0 to 2
		/// and children 3 to 7 are cleared.
		/// </summary>
		private void RefreshCheats() {
			if(!cheatMode) {
				return;
			}

			int rightOffset = Mathf.Clamp(numTrialResponses - 7, 0, trialList.Count - 1);
			int leftOffset = Mathf.Clamp(numTrialResponses, 0, trialList.Count - 1);

			for(int i = leftOffset; i >= rightOffset; i--) {
				Image hudIcon = nbackQueueHUD.transform.GetChild(i - rightOffset).GetComponent<Image>();
				SpriteRenderer nbackSprite = ((GameStimulus)trialList[i].stimulus).nbackObjectPrefab.GetComponent<SpriteRenderer>();
				hudIcon.sprite = nbackSprite.sprite;
				// Targets show white, lures dark and translucent, and all other trials grey at
				// half alpha.
				hudIcon.color = (trialList[i].type == StimulusType.Target) ? Color.white
						: (trialList[i].type == StimulusType.Lure) ? new Color(0.1f, 0.1f, 0.1f, 0.75f)
						: new Color(0.5f, 0.5f, 0.5f, 0.5f);
				hudIcon.material = nbackSprite.sharedMaterial;
			}

			for(int i = leftOffset - rightOffset + 1; i <= 7; i++) {
				Image hudIcon = nbackQueueHUD.transform.GetChild(i).GetComponent<Image>();
				hudIcon.sprite = null;
				hudIcon.color = Color.clear;
				hudIcon.material = null;
			}
		}

		public override bool HandleTouchInput(Touch touch) { return false; }

		public override bool HandleMouseInput() { return false; }

		private void InitializeProgressIndicator()
		{
			ProgressIndicator.color = ProgressColor.Dynamic;
			ProgressIndicator.progressAmount = 0;
			ProgressIndicator.numSections = 0;
		}

		/// <summary>
		/// An NLevel of 0 counts as not yet set, so the new level is simply adopted without a
		/// level-up or level-down popup.
		/// </summary>
		private void UpdateProgressIndicator(int newLevel) {

			if(NLevel == 0)
			{
				NLevel = newLevel;
				ProgressIndicator.SetLevelValue(NLevel);
				return;
			} 

			int oldLevel = NLevel;
			NLevel = newLevel;
			// If the level rises or falls, both the indicator animation and the level popup fire;
			// the OK button follows LevelPopupUseOkButton.
			if(newLevel > oldLevel) {
				ProgressIndicator.LevelUp(NLevel);
				levelBox.Display(LevelBox.DisplayMode.LevelUp, NLevel, true, LevelPopupUseOkButton);
			} else if(newLevel < oldLevel) {
				ProgressIndicator.LevelDown(NLevel);
				levelBox.Display(LevelBox.DisplayMode.LevelDown, NLevel, true, LevelPopupUseOkButton);
			} else {
				ProgressIndicator.SetLevelValue(NLevel);
			}
		}

		private void RecordEndSessionData() {
		}
	}
}
