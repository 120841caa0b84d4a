/*
 * Runs the runner tutorial as a sequence of panel/obstacle pairs picked by direction mode.
 * Reaching a panel element pauses the level, swings the camera toward cameraTarget and types out
 * the panel text; a first click finishes the text, and a later one plays a tutorial stimulus and
 * resumes. The obstacle's reported direction is compared with the pair's expected direction,
 * feedback plays for 1.5 seconds, and the tutorial moves to the next pair on success or rewinds
 * both elements on failure. After the last pair it raises NextTask and disables itself; Initialize
 * must run before Update, which relies on the camera pose it captures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using RALNOFEN.Audio;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;
using UnityEngine;
using DirectionTask;
using DirectionTask.Input;
using DirectionTaskDataset.Input;
using MoreMountains.Tools;
using MoreMountains.InfiniteRunnerEngine;
using Stimuli;
using Stimuli.LRTracks;
using Stimuli.STM;
using Stimuli.Transforms;
using TMPro;

namespace GamifiedRunnerTask
{
    public class RunnerGameTutorial : MonoBehaviour
    {

        /// <summary>
        /// One list per direction mode; Initialize picks which one is walked.
        /// </summary>
        [SerializeField] private TutoPanel[] TutoPanelsUpDown;
        [SerializeField] private TutoPanel[] TutoPanelsLeftRight;

        [SerializeField] private Camera gameCamera;
        [SerializeField] private Transform cameraTarget;
        [SerializeField] private GameObject tutoUI;
        [SerializeField] private TextMeshProUGUI tutoUIText;
        
        /// <summary>
        /// At 2 per second the camera takes 0.5 seconds to move fully to or from cameraTarget.
        /// </summary>
        private float cameraLerpSpeed = 2f;
        private float cameraLerpValue;
        
        private Vector3 originalPos;
        private Quaternion originalRot;
        
        private TutoPanel[] currentList;
        private TutoPanel currentPanel;

        /// <summary>
        /// Starts at -1 so the first OnObstaclePassed(true) call lands on pair 0.
        /// </summary>
        private int index = -1;

        private GamifiedRunnerTaskParticleElements playerFeedBack;
        private MoreMountains.InfiniteRunnerEngine.ListenRunner player;
        
        private Coroutine textCoroutine;
        private float baseSpeed;

        private bool isTapped;
        private bool isPaused;
        
        private DirectionTask.Input.DirectionMode direction;
        
        /// <summary>
        /// Seeded from CustomRandom so stimulus choices follow that shared generator.
        /// </summary>
        private System.Random random = new System.Random(RALNOFEN.Mathematics.CustomRandom.Next());

        
        public void Initialize(MoreMountains.InfiniteRunnerEngine.ListenRunner player, DirectionTask.Input.DirectionMode direction, bool isTapped)
        {
            this.player = player;
            playerFeedBack = player.GetComponentInChildren<GamifiedRunnerTaskParticleElements>();
            this.direction = direction;
            this.isTapped = isTapped; 

            switch (direction)
            {
                case DirectionTask.Input.DirectionMode.UpDown:
                    currentList = TutoPanelsUpDown;
                    break;
                case DirectionTask.Input.DirectionMode.LeftRight:
                    currentList = TutoPanelsLeftRight;
                    break;
            }

            // Both elements of every pair need the player before their Update does any work.
            foreach (var panel in currentList)
            {
                panel.panel.SetPlayer(player);
                panel.obstacle.SetPlayer(player);
            }
            
            // This pose is the rest end of the camera lerp and is restored in OnDisable.
            originalPos = gameCamera.transform.position;
            originalRot = gameCamera.transform.rotation;
            
            textCoroutine = null;
            index = -1;
            OnObstaclePassed(true);
            
            
        }

        private void Update()
        {
            // The lerp value rises while paused and falls otherwise, clamped to 0..1, so the
            // camera eases between the stored pose and cameraTarget; clicks are read only while
            // paused.
            if (isPaused)
            {
                cameraLerpValue += Time.deltaTime * cameraLerpSpeed;
                if (Input.GetMouseButtonDown(0))
                {
                    PanelClick();
                }
            }
            else
            {
                cameraLerpValue -= Time.deltaTime * cameraLerpSpeed;
            }

            cameraLerpValue = Mathf.Clamp01(cameraLerpValue);
            gameCamera.transform.position = Vector3.Lerp(originalPos, cameraTarget.position, cameraLerpValue);
            gameCamera.transform.rotation = Quaternion.Lerp(originalRot, cameraTarget.rotation, cameraLerpValue);
        }

        private void OnDisable()
        {
            if (gameCamera)
            {
                gameCamera.transform.position = originalPos;
                gameCamera.transform.rotation = originalRot;
            }
        }

        private void Pause(int n)
        {
            // Speed is saved before zeroing so PanelClick can restore it.
            baseSpeed = LevelManager.Instance.Speed;
            player.DisableMovement();
            LevelManager.Instance.SetSpeed(0);
            isPaused = true;

            tutoUI.SetActive(true);
            // The ### placeholder in the panel text becomes "tap" or "swipe" depending on the
            // input mode.
            tutoUIText.text = currentPanel.panel.PanelText.Replace("###", isTapped ? "tap" : "swipe");

            if (textCoroutine != null)
            {
                StopCoroutine(textCoroutine);
            }

            textCoroutine = StartCoroutine(DisplayCharacters());
        }

        /// <summary>
        /// A click while the text is still typing reveals all of it; a click after typing ends sets
        /// up and plays the stimulus, hides the panel and restores the saved speed.
        /// </summary>
        public void PanelClick()
        {
            if (textCoroutine != null)
            {
                StopCoroutine(textCoroutine);
                textCoroutine = null;
                tutoUIText.maxVisibleCharacters = tutoUIText.text.Length;
            }
            else
            {
                // The configured direction is always Up; the sound comes from GetCurrentStimulus
                // for the current index.
                TaskEventManager.Instance.TriggerEvent<DirectionTaskStimulusViewConfig>(TaskEvent.SetupTrialStimulus, new DirectionTaskStimulusViewConfig(new DirectionTaskItemConfig(DirectionTaskDataset.Input.StimulusDirection.Up, GetCurrentStimulus())));
                player.ApplyConfiguration(direction);
                TaskEventManager.Instance.TriggerEvent(TaskEvent.PlayTrialStimulus);
                tutoUI.SetActive(false);
                LevelManager.Instance.SetSpeed(baseSpeed);
                isPaused = false;
            }

        }

        /// <summary>
        /// Odd indices use speedPlus true for up/down and angle 60 for left/right, even ones false
        /// and -60, so pair 1 gets 60; any other mode gives null.
        /// </summary>
        private IBGCStream GetCurrentStimulus()
        {
            switch (direction)
            {
                case DirectionTask.Input.DirectionMode.UpDown:
                    
                    return GetUpDownStimuli(index%2 != 0);
                case DirectionTask.Input.DirectionMode.LeftRight:
                    if (index % 2 != 0)
                        return GetLeftRightStimuli(60);
                    return GetLeftRightStimuli(-60);
                                  
            }

            return null;
        }

        /// <summary>
        /// Success advances to the next pair, hiding the old panel and hooking listeners on the new
        /// one; failure rewinds both elements of the current pair so it is replayed.
        /// </summary>
        public void OnObstaclePassed(bool success)
        {
            if (success)
            {
                index++;
                // Past the last pair the tutorial hands over to the next task and stops its own
                // Update.
                if (index >= currentList.Length)
                {
                    TaskEventManager.Instance.TriggerEvent(TaskEvent.NextTask, false);
                    enabled = false;
                    return;
                }

                if (currentPanel != null)
                {
                    currentPanel.panel.gameObject.SetActive(false);
                }
                currentPanel = currentList[index];
                currentPanel.panel.gameObject.SetActive(true);
                currentPanel.panel.AddListeners(Pause);
                currentPanel.obstacle.AddListeners(SecondObstaclePassed);
            }
            else
            {
                currentPanel.panel.ResetPosition();
                currentPanel.obstacle.ResetPosition();
            }
        }

        private void SecondObstaclePassed(int n)
        {
            // The obstacle reports the player's direction, or -2 on timeout; success means that
            // value equals the pair's expected direction.
            StartCoroutine(ObstacleFeddback(n == (int)currentPanel.expectedDirection));
        }

        private IEnumerator ObstacleFeddback(bool success)
        {
            currentPanel.obstacle.SuccessFeedbackVisual(success);
            playerFeedBack.ShowFeedback(success);
            // Feedback shows for 1.5 seconds before the next pair or the retry starts.
            yield return new WaitForSeconds(1.5f);
            OnObstaclePassed(success);
        }

        /// <summary>
        /// Reveals one more character every 0.05 seconds, from 0 up to the full length, so 40
        /// characters take about 2 seconds; clearing textCoroutine at the end tells PanelClick the
        /// text is complete.
        /// </summary>
        IEnumerator DisplayCharacters()
        {
            var total = tutoUIText.text.Length;
            for (var counter = 0; counter <= total; counter++)
            {
                tutoUIText.maxVisibleCharacters = counter;
 
                yield return new WaitForSeconds(0.05F);
            }

            textCoroutine = null;
        }
        
        
        #region StimuliCreation

        
        private IBGCStream GetLeftRightStimuli(int angle)
        {
            // Picks a random track from 4 speakers and 8 vowels, then applies Center with 0.02
            // seconds converted to samples for both arguments, and Normalize with 90.
            var side = (Speaker) random.Next(4);
            var vowel = (Vowel) random.Next(8);

            var lr = LRTracksLibrary.Instance.GetTrack(side, vowel);
            var stim = lr.Center(CustomMath.TimeToSamples(0.02), CustomMath.TimeToSamples(0.02)).Normalize(90, false);
            return stim;
        }

        /// <summary>
        /// Builds a fixed STM stimulus with duration 500, exponential modulation depth 10, temporal
        /// rate 4, spectral rate 2, 10000 noise carriers spread linearly from 20 to 16000, and
        /// level 80; speedPlus is passed on to BuildStream.
        /// </summary>
        private IBGCStream GetUpDownStimuli(bool speedPlus)
        {
            var stimulus = new STMStimulus
            {
                StimulusDuration = new FixedStimulusDuration
                {
                    Value = 500,
                    StandardBehavior = new MirroredStandardBehavior<double>()
                },
                ModulationDepth = new FixedModulation
                {
                    ModulationEnvelope = new FixedExponentialModulation
                    {
                        Value = 10,
                        StandardBehavior = new MirroredStandardBehavior<double>()
                    }
                },
                TemporalModulationRate = new FixedTemporalModulationRate
                {
                    Value = 4,
                    StandardBehavior = new MirroredStandardBehavior<double>()
                },
                SpectralModulationRate = new FixedSpectralModulationRate
                {
                    Value = 2,
                    StandardBehavior = new MirroredStandardBehavior<double>()
                },
                CarrierDistribution = new NoiseCarrierDistribution
                {
                    FrequencyDistribution = FrequencyDistribution.UniformLinear,
                    LowerBound = 20,
                    UpperBound = 16000,
                    CarrierCount = 10000,
                    AmplitudeDistribution = AmplitudeDistribution.Flat,
                    AmplitudeFactor = AmplitudeFactor.Factor4D
                },
                TransformCollection = new TransformCollection
                {
                    Transforms = new List<TransformBase>
                    {
                        new LevelRegulatorTransform
                        {
                            StimulusLevel = new FixedStimulusLevel {Value = 80}
                        }
                    }
                }
            };
            
            // Each randomizer gets a System.Random seeded from CustomRandom.
            stimulus.InitializeRandomizers(() => { return new ThreadLocal<System.Random>(() => { return new System.Random(CustomRandom.Next()); }).Value; });

            var renderer = new STMRenderer(stimulus);
            var stim = renderer.BuildStream(speedPlus);

            
            return stim;
        }

        #endregion

        /// <summary>
        /// Pairs a panel element that pauses with text, an obstacle that checks the answer, and the
        /// answer direction expected at that obstacle.
        /// </summary>
        [Serializable]
        public class TutoPanel
        {
            public GamifiedRunnerTaskResponseElementsTuto panel;
            public GamifiedRunnerTaskResponseElements obstacle;

            public StimulusDirection expectedDirection;
        }
    }
}
