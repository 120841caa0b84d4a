/*
 * Shows one conversation at a time from a screenplay parsed by ScreenplayReader, keeping the
 * parsed file until a different filename is requested. DisplayConversation resets the conversation
 * to its first dialogue, pauses the game if the conversation asks for it, and sets the buttons.
 * The next, previous, skip and auto buttons, and Update, then step through the dialogues with the
 * Conversation's Advance and Previous. When curDialogue becomes null, ReleaseDialogBox restores
 * the time scale, hides the UI and fires the stored end actions once. Auto-advance counts unscaled
 * time, so it keeps running while the game is paused.
 */
using DorbeDex.Garrerix.Audio;
using DorbeDex.Garrerix.Screenplay.Data_Classes;
using DorbeDex.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DorbeDex.Garrerix.Screenplay.Component_Classes {
    public class DialogBox : Singleton<DialogBox> {
        [SerializeField]
        private GameObject dialogBoxUI;
        [SerializeField]
        private AudioSource textScrollAudioSource;

        [SerializeField]
        private GameObject leftPortraitObj;
        [SerializeField]
        private GameObject leftPortraitContainerObj;
        [SerializeField]
        private Image leftPortrait;
        [SerializeField]
        private GameObject rightPortraitObj;
        [SerializeField]
        private GameObject rightPortraitContainerObj;
        [SerializeField]
        private Image rightPortrait;

        [SerializeField]
        private GameObject previousButton;
        [SerializeField]
        private GarrerixButton autoButton;
        [SerializeField]
        private GameObject skipButton;
        [SerializeField]
        private GameObject nextButton;
        [SerializeField]
        private Text nextButtonText;

        [SerializeField]
        private DialogTextContainer textContainer;

        private Data_Classes.Screenplay curScreenplay;
        private Conversation curConversation;
        private Data_Classes.Dialogue curDialogue;
        private string screenplayFilename = "";

        /// <summary>
        /// Time scale saved when a pausing conversation starts and written back on release.
        /// </summary>
        private float prevTimeScale = 1;

        private bool auto;
        private float autoAdvanceTimer;

        private bool displayingDialog;
        private UnityEvent endingActions;

        private LevelSoundAsset soundAsset;

        #region strings for buttons

        /// <summary>
        /// Labels for the next button; NextButtonPressed compares the label with okay to tell
        /// whether the last bubble has been reached.
        /// </summary>
        string next = "\u25B6";
        string okay = "ok";

        #endregion strings for buttons

        void Awake() {
            soundAsset = FindAnyObjectByType<SoundAssetProvider>().GetSoundAsset();
        }

        void Start() {
            auto = true;
            dialogBoxUI.SetActive(false);
        }

        /// <summary>
        /// The stored event is invoked once by ReleaseDialogBox and then cleared, so a later
        /// conversation without end actions does not repeat it.
        /// </summary>
        public void ActionsOnEnd(UnityEvent dialogActionDelegate) {
            endingActions = dialogActionDelegate;
        }

        public void SetScreenplayFile(string filename) {
            screenplayFilename = filename;
            curScreenplay = ScreenplayReader.ReadFile(filename);
        }

        public void DisplayConversation(string filename, string conversationName) {
            // Starting a conversation while another is showing releases the old one first, which
            // unpauses the game and fires its end actions before the new one is set up.
            if (displayingDialog) {
                ReleaseDialogBox();
            }
            displayingDialog = true;
            dialogBoxUI.SetActive(true);

            if (screenplayFilename != filename) {
                if (screenplayFilename != "") {
                    Debug.LogWarning("Warning: screenplay filename does not match current file.");
                }
                SetScreenplayFile(filename);
            }

            // ScreenplayReader stores conversation names upper-cased, so the name passed in must
            // match that form; an unknown name makes the dictionary indexer throw.
            curConversation = curScreenplay.conversations[conversationName];
            curConversation.curIndex = 0;

            if (curConversation.pauseGame) {
                prevTimeScale = Time.timeScale;
                GameModeManager.Pause();
            }

            SetDialogue(curConversation.dialogues[0]);
            curDialogue = curConversation.dialogues[0];

            previousButton.SetActive(false);
            nextButtonText.text = next;

            autoAdvanceTimer = 0;
            if (autoButton) { autoButton.SetActivated(auto); }

            skipButton.SetActive(curConversation.skippable);

            // A conversation with a single dialogue starts with the "ok" label.
            if (curConversation.OnLastBubble()) {
                nextButtonText.text = okay;
            }
        }

        /// <summary>
        /// Puts the speaker's sprite for the dialogue's emotion into the portrait on the chosen
        /// side and shows only that side. It also swaps in the speaker's text scroll sound before
        /// handing the text elements to the container.
        /// </summary>
        void SetDialogue(Data_Classes.Dialogue dialogue) {
            Image currImage;
            if (dialogue.portraitIsLeft) {
                currImage = leftPortrait;
            } else {
                currImage = rightPortrait;
            }
            currImage.sprite = curScreenplay.dialogueCharacters[dialogue.characterIndex].emotionsList[(int)dialogue.emotion];

            leftPortraitObj.SetActive(dialogue.portraitIsLeft);
            leftPortraitContainerObj.SetActive(dialogue.portraitIsLeft);
            rightPortraitObj.SetActive(!dialogue.portraitIsLeft);
            rightPortraitContainerObj.SetActive(!dialogue.portraitIsLeft);

            textScrollAudioSource.clip = curScreenplay.dialogueCharacters[dialogue.characterIndex].textScrollSound;
            textContainer.SetupText(dialogue.dialogueElements);
        }

        /// <summary>
        /// Invokes the end actions after the UI is hidden but before displayingDialog is cleared.
        /// </summary>
        void ReleaseDialogBox() {
            if (curConversation.pauseGame) {
                GameModeManager.Unpause();
                Time.timeScale = prevTimeScale;
            }

            curConversation = null;
            curDialogue = null;
            dialogBoxUI.SetActive(false);
            if (endingActions != null) {
                endingActions.Invoke();
                endingActions = null;
            }

            displayingDialog = false;
        }

        public void SkipButtonPressed() {
            PlayMenuClickSound();
            ReleaseDialogBox();
        }

        public void AutoButtonPressed() {
            PlayMenuClickSound();
            auto = !auto;
            if (autoButton) { autoButton.SetActivated(auto); }
            autoAdvanceTimer = 0;
        }

        public void NextButtonPressed() {
            PlayMenuClickSound();
            AdvanceBubbles();

            // Advance yielding null means the last bubble was passed, so the box closes;
            // ReleaseDialogBox repeats the same time-scale restore.
            if (curDialogue == null) {
                if (curConversation.pauseGame) {
                    Time.timeScale = prevTimeScale;
                    GameModeManager.Unpause();
                }
                ReleaseDialogBox();
            }

            // The label is read after advancing, so a press that lands on the last bubble, or that
            // closes the box, leaves auto-advance on; any other press turns it off.
            if (nextButtonText.text != okay) {
                DisableAutoAdvance();
            }
        }

        private void DisableAutoAdvance() {
            if (auto) {
                auto = false;
                if (autoButton) { autoButton.SetActivated(false); }
            }
        }

        public void PreviousButtonPressed() {
            PlayMenuClickSound();
            DisableAutoAdvance();
            curDialogue = curConversation.Previous();
            if (!curConversation.OnLastBubble()) {
                nextButtonText.text = next;
            }
            SetDialogue(curDialogue);

            previousButton.SetActive(!curConversation.OnFirstBubble());
        }

        /// <summary>
        /// With an autoAdvanceTime of 3.5, the bubble advances after 3.5 real seconds. Past the
        /// last bubble a non-skippable conversation closes itself, while a skippable one stays open
        /// with curDialogue null until a button is pressed.
        /// </summary>
        void Update() {
            if (auto && curDialogue != null) {
                autoAdvanceTimer += Time.unscaledDeltaTime;
                if (autoAdvanceTimer >= curDialogue.autoAdvanceTime) {
                    AdvanceBubbles();
                    if (curDialogue == null && !curConversation.skippable) {
                        ReleaseDialogBox();
                    }
                    autoAdvanceTimer = 0;
                }
            }
        }

        void AdvanceBubbles() {
            curDialogue = curConversation.Advance();
            // Any advance leaves a bubble to go back to, so the previous button is always shown
            // afterwards.
            previousButton.SetActive(true);
            if (curDialogue != null) {
                SetDialogue(curDialogue);
                if (curConversation.OnLastBubble()) {
                    nextButtonText.text = okay;
                }
            }
        }

        void PlayMenuClickSound() {
            SoundEffectsSystem.PlayUnscaled(soundAsset.menuMouseClick, Player.instance.transform.position, soundAsset.GetRandomPitchChange(), soundAsset.GetRandomMenuClickVolume(), 0f);
        }
    }
}
