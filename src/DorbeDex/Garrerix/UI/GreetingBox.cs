/*
 * Coordinates the level intro and in-game hint overlays. The intro methods hide the pause button
 * and open the HintBox. Its difficulty choice comes back through OnDifficultySelected, which
 * restores the pause button outside study mode, hides the HintBox and re-raises
 * SelectedDifficulty. The distractor and complex hints are separate overlays whose OK buttons
 * close them and raise DistractorHintDismissed or ComplexHintDismissed; the complex hint can show
 * a slow page and then a fast page before closing. Each display call first moves the world-space
 * canvases onto the camera.
 */
using UnityEngine;
using UnityEngine.UI;

using DorbeDex.Garrerix.Audio;
using DorbeDex.Garrerix.Scene;
using DorbeDex.Garrerix.Span.New;

namespace DorbeDex.Garrerix.UI
{
    public class GreetingBox : MonoBehaviour
    {

        public event System.Action<DifficultyClass> SelectedDifficulty;
        public event System.Action DistractorHintDismissed;
        public event System.Action ComplexHintDismissed;
        [SerializeField] GameObject worldSpaceCanvases;
        [SerializeField] Text complexTitle;
        [SerializeField] GameObject distractorHintObj;
        [SerializeField] GameObject complexHintObj;
        [SerializeField] GameObject complexHintSlow;
        [SerializeField] GameObject complexHintFast;
        [SerializeField] GameObject complexTappingHintSlow;
        [SerializeField] GameObject slowSpanDemo;
        [SerializeField] GameObject fastSpanDemo;
        [SerializeField] Button distractorOkButton;
        [SerializeField] Button complexOkButton;
        [SerializeField] GameObject pauseButton;
        [SerializeField] HintBox hintBox;
        /// <summary>
        /// When true, the next complex OK click shows the fast page instead of closing the hint.
        /// </summary>
        private bool showFastComplexHintAfterSlow = false;
        private bool complexHintUseTapping = false;
        /// <summary>
        /// Holds the complex title as set in the scene, so HideComplexHint can undo the "Oops!"
        /// title.
        /// </summary>
        private string previousTitle = "";

        LevelSoundAsset soundAsset;

        private void Awake()
        {
            soundAsset = FindAnyObjectByType<SoundAssetProvider>().GetSoundAsset();
            hintBox.SelectedDifficulty += OnDifficultySelected;
            // The title and both OK buttons are optional; hintBox is not, since its event is
            // subscribed unconditionally.
            if(complexTitle != null)
            {
                previousTitle = complexTitle.text;
            }
            if(distractorOkButton != null)
            {
                distractorOkButton.onClick.AddListener(() =>
                {
                    PlayMenuClickSound();
                    HideDistractorHint();
                });
            }
            if(complexOkButton != null)
            {
                complexOkButton.onClick.AddListener(() =>
                {
                    PlayMenuClickSound();
                    HandleComplexClick();
                });
            }
        }

        public void DisplayIntroNBack(bool isTutorial)
        {
            pauseButton.SetActive(false);
            hintBox.DisplayNBack(isTutorial);
            AlignToCamera(); 
        }

        public void DisplayIntroSpan(bool isTutorial)
        {
            pauseButton.SetActive(false);
            hintBox.DisplaySpan(isTutorial, SpanPattern.ReversalsEnabled, SpanPattern.DistractorsEnabled);
            AlignToCamera();
        }
        private void OnDifficultySelected(DifficultyClass difficulty)
        {
            pauseButton.SetActive(!GameModeObserver.StudyMode);
            hintBox.Hide();
            SelectedDifficulty?.Invoke(difficulty);
        }
        public void DisplayDistractorHint()
        {
            // Does nothing when SpanPattern has distractors turned off, so no overlay opens and no
            // dismissal event follows.
            if (!SpanPattern.DistractorsEnabled) return;
            AlignToCamera();
            distractorHintObj.gameObject.SetActive(true);
            pauseButton.SetActive(false);
        }

        //If forceDisplay is true, the title will be changed to reflect the user fails too many consecutive spans
        public void DisplayComplexHint(SpanManager.ComplexSpanTypesUsed typesUsed, bool usingTapping, bool forceDisplay = false)
        {
            AlignToCamera();
            // Stored even when no hint ends up shown, since ShowComplexHint reads this field
            // rather than a parameter.
            complexHintUseTapping = usingTapping;
            // The hint only appears while the N-back game is in its Scoring state, unless
            // forceDisplay overrides that. Alternating and SlowOnly show only the slow page,
            // SlowAndFast shows the slow page and queues the fast one, and FastOnly shows only the
            // fast page; an unknown value just logs and shows nothing.
            if(NBackPrompt.currNBackGameState == NBackPrompt.NBackGameState.Scoring || forceDisplay)
            {
                if(forceDisplay)
                {
                    complexTitle.text = "Oops!";
                }
                switch (typesUsed)
                {
                    case SpanManager.ComplexSpanTypesUsed.Alternating:
                        ShowComplexHint(true);
                        showFastComplexHintAfterSlow = false;
                        break;
                    case SpanManager.ComplexSpanTypesUsed.SlowAndFast:
                        ShowComplexHint(true);
                        showFastComplexHintAfterSlow = true;
                        break;
                    case SpanManager.ComplexSpanTypesUsed.SlowOnly:
                        ShowComplexHint(true);
                        showFastComplexHintAfterSlow = false;
                        break;
                    case SpanManager.ComplexSpanTypesUsed.FastOnly:
                        ShowComplexHint(false);
                        showFastComplexHintAfterSlow = false;
                        break;
                    default:
                        Debug.Log(string.Format("Unrecognized ComplexSpanTypesUsed: {0}", typesUsed));
                        break;
                }
            }
        }

        private void ShowComplexHint(bool slow)
        {
            complexHintObj.gameObject.SetActive(true);
            pauseButton.SetActive(false);
            // On the slow page exactly one of the plain or tapping slow hints is shown, chosen by
            // complexHintUseTapping; the fast page has no tapping variant.
            complexHintSlow.SetActive(slow && !complexHintUseTapping);
            complexTappingHintSlow.SetActive(slow && complexHintUseTapping);
            slowSpanDemo.SetActive(slow);
            complexHintFast.SetActive(!slow);
            fastSpanDemo.SetActive(!slow);
        }

        /// <summary>
        /// For SlowAndFast the first OK click swaps to the fast page and clears the flag, so the
        /// second click closes the hint.
        /// </summary>
        private void HandleComplexClick()
        {
            if (showFastComplexHintAfterSlow)
            {
                ShowComplexHint(false);
                showFastComplexHintAfterSlow = false;
            }
            else
            {
                HideComplexHint();
            }
        }

        public void HideDistractorHint()
        {
            distractorHintObj.SetActive(false);
            pauseButton.SetActive(!GameModeObserver.StudyMode);
            DistractorHintDismissed?.Invoke();
        }

        public void HideComplexHint() 
        { 
            complexTitle.text = previousTitle;
            complexHintSlow.SetActive(false);
            complexTappingHintSlow.SetActive(false);
            slowSpanDemo.SetActive(false);
            complexHintFast.SetActive(false);
            fastSpanDemo.SetActive(false);
            complexHintObj.SetActive(false);
            pauseButton.SetActive(!GameModeObserver.StudyMode);
            ComplexHintDismissed?.Invoke();
        }

        /// <summary>
        /// Moves the canvas root to the camera's world position, z included; does nothing when no
        /// canvases are assigned.
        /// </summary>
        private void AlignToCamera()
        {
            if (worldSpaceCanvases != null)
            {
                worldSpaceCanvases.transform.position = GarrerixCamera.instance.Camera.gameObject.transform.position;
            }
        }

        //play menu click sound
        private void PlayMenuClickSound()
        {
            SoundEffectsSystem.PlayUnscaled(soundAsset.menuMouseClick, Player.instance.transform.position, soundAsset.GetRandomPitchChange(), soundAsset.GetRandomMenuClickVolume());
        }
    }
}
