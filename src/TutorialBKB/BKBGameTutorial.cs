/*
 * Runs a sentence-based runner tutorial whose steps come from JSON, each giving an audio sentence,
 * response labels and the index of the correct response. Initialize gets the player from a
 * VoiceRunnerGameManager, hooks up the tutorial panel and obstacle, and offsets the obstacle by a
 * distance derived from the sentence duration and level speed. When a step is done,
 * CurrentStepDone sends the sentence through the SetupTrialStimulus and PlayTrialStimulus events,
 * unpauses the game and, on autoPlay steps, steers the player to the correct answer. Passing the
 * obstacle shows feedback, waits 1.5 seconds, then advances or repeats the step. While paused, the
 * camera eases toward cameraTarget, and it eases back on resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RALNOFEN.Audio;
using DirectionTask.Input;
using GamifiedRunnerTask;
using GamifiedTask;
using MoreMountains.InfiniteRunnerEngine;
using Tutorial;
using UnityEngine;
using Stimuli.BKBSentences;
using UnityEngine.Serialization;
using VoiceTask;

namespace TutorialBKB
{
    public class BKBGameTutorial : TutorialManager
    {

        [SerializeField] private Camera gameCamera;
        [SerializeField] private Transform cameraTarget;
        [SerializeField] private RunnerGameTutorial.TutoPanel currentPanel;
        
        /// <summary>
        /// Kept in [0, 1]. At speed 2, a full move between the two camera poses takes half a
        /// second.
        /// </summary>
        private float cameraLerpValue = 0;
        private float cameraLerpSpeed = 2;
        /// <summary>
        /// Recorded in Initialize and restored in OnDisable.
        /// </summary>
        private Vector3 originalPos;
        private Quaternion originalRot;
        
        private ListenRunner player;
        private GamifiedRunnerTaskParticleElements playerFeedBack;

        private IBGCStream currentStimulus;
        
        public override void Initialize(string json, GamifiedTask.GameManager gameManager) {
            base.Initialize(json, gameManager);
            var voiceRunnerGameManager = (VoiceRunnerGameManager)gameManager;
            player = voiceRunnerGameManager.GetPlayer();
            playerFeedBack = player.GetComponentInChildren<GamifiedRunnerTaskParticleElements>();

            currentPanel.panel.SetPlayer(player);
            currentPanel.obstacle.SetPlayer(player);

            originalPos = gameCamera.transform.position;
            originalRot = gameCamera.transform.rotation;
            // The panel's int argument is ignored; any report presents the current step.
            currentPanel.panel.AddListeners(new Action<int>((n) =>
            {
                PresentCurrentTutorialStep();
            }));

            currentPanel.obstacle.AddListeners(SecondObstaclePassed);
            // Step 0 is configured here directly, because PresentNextTutorialStep increments the
            // index before loading a step.
            tutorialStepIndex = 0;
            currentTutorialStep = tutorialSteps[tutorialStepIndex];
            var tutorialStepBkb = (TutorialStepBKB)tutorialSteps[tutorialStepIndex];
            ((GamifiedRunnerTaskResponseElementsBKB)currentPanel.obstacle).SetResponses(tutorialStepBkb.responses.ToArray());
            currentStimulus = GetBKBStimuli(tutorialStepBkb.audio);
            // Offset is duration times speed plus half the speed. For example, a duration of 2 and
            // speed 10 give 25, placing the obstacle at x = -25.
            var currentDuration = (float)currentStimulus.Duration() * LevelManager.Instance.Speed + LevelManager.Instance.Speed / 2f;
            currentPanel.obstacle.transform.localPosition = new Vector3(-currentDuration, 0, 0);
            currentPanel.panel.gameObject.SetActive(true);
        }

        protected override void LoadJson(string json) {
            var items = JsonUtility.FromJson<TutorialStepBKBRoot>(json);
            // Elements are created as TutorialStepBKB, which the later casts of tutorialSteps
            // entries rely on.
            tutorialSteps = items.items;
        }

        protected override void Update() {
            base.Update();
            // Pausing raises the blend value and playing lowers it; clamping holds it between the
            // two poses.
            if (gameManager.IsPaused)
            {
                cameraLerpValue += Time.deltaTime * cameraLerpSpeed;
            }
            else {
                cameraLerpValue -= Time.deltaTime * cameraLerpSpeed;
            }

            cameraLerpValue = Mathf.Clamp01(cameraLerpValue);
            gameCamera.transform.position = Vector3.Lerp(originalPos, cameraTarget.position, cameraLerpValue);
            gameCamera.transform.rotation = Quaternion.Lerp(originalRot, cameraTarget.rotation, cameraLerpValue);
        }

        protected override void OnDisable() {
            base.OnDisable();
            // Unity's null check skips the restore if the camera is already destroyed.
            if (gameCamera) {
                gameCamera.transform.position = originalPos;
                gameCamera.transform.rotation = originalRot;
            }
        }

        [Serializable]
        private class TutorialStepBKBRoot
        {
            public TutorialStepBKB[] items;
        }

        [Serializable]
        private class TutorialStepBKB : TutorialStep
        {
            public string audio;
            public List<string> responses;
            public int correctResponse;
        }

        #region SentenceBased

        public override void PresentNextTutorialStep()
        {
            tutorialStepIndex++;
            Debug.Log("Tutorial PresentNextTutorialStep " + tutorialStepIndex + "/" + tutorialSteps.Length);
            // Going past the last step ends the tutorial instead of loading a step.
            if (tutorialStepIndex >= tutorialSteps.Length)
            {
                TutorialDone();
            }
            else
            {
                currentTutorialStep = tutorialSteps[tutorialStepIndex];
                var tutorialStepBKB = (TutorialStepBKB)currentTutorialStep;
                ((GamifiedRunnerTaskResponseElementsBKB)currentPanel.obstacle).SetResponses(tutorialStepBKB.responses.ToArray());
                currentStimulus = GetBKBStimuli(tutorialStepBKB.audio);
            }
        }

        public override void CurrentStepDone() {
            base.CurrentStepDone();
            // Wraps the single current sentence in a voice stimulus config at index 0. It triggers
            // setup and then play, in that order, so the stimulus is set before it plays.
            TaskEventManager.Instance.
                TriggerEvent(TaskEvent.SetupTrialStimulus,
                new VoiceTaskStimulusViewConfig(new VoiceTaskItemConfig(new[] {currentStimulus}, 0)));
            TaskEventManager.Instance.TriggerEvent(TaskEvent.PlayTrialStimulus);

            gameManager.Pause(false);

            if (currentTutorialStep.autoPlay) {
                // correctResponse 0 to 3 maps to up, right, down and left; any other value leaves
                // the player still.
                switch (((TutorialStepBKB)currentTutorialStep).correctResponse)
                {
                    case 0:
                        player.UpStart(true);
                        break;
                    case 1:
                        player.RightStart(true);
                        break;
                    case 2:
                        player.DownStart(true);
                        break;
                    case 3:
                        player.LeftStart(true);
                        break;
                }
            }
        }

        public override void CurrentTutorialStepDone(bool result)
        {
            Debug.Log("Tutorial CurrentTutorialStepDone " + result);
            // Advances on success, or when the step does not repeat on fail; otherwise the same
            // step stays for another try.
            if (!currentTutorialStep.repeatOnFail || result)
            {
                PresentNextTutorialStep();
            } 
        }

        public void OnObstaclePassed(bool success)
        {
            CurrentTutorialStepDone(success);
            // Resets both objects, then places the obstacle again using the duration of the
            // stimulus now current, which may belong to the next step.
            currentPanel.panel.ResetPosition();
            currentPanel.obstacle.ResetPosition();
            var currentDuration = (float)currentStimulus.Duration() * LevelManager.Instance.Speed + LevelManager.Instance.Speed / 2f;
            currentPanel.obstacle.transform.localPosition = new Vector3(-currentDuration, 0, 0);
        }

        
        void SecondObstaclePassed(int n)
        {
            // The obstacle reports the chosen response index, which counts as a success only when
            // it equals the step's correctResponse.
            StartCoroutine(obstacleFeddback(n == ((TutorialStepBKB)currentTutorialStep).correctResponse));
        }
        
        IEnumerator obstacleFeddback(bool success)
        {
            currentPanel.obstacle.SuccessFeedbackVisual(success);
            playerFeedBack.ShowFeedback(success, false);
            // Feedback stays visible for 1.5 seconds before the step result is applied.
            yield return new WaitForSeconds(1.5f);
            OnObstaclePassed(success);

            
        }
        
        
        private IBGCStream GetBKBStimuli(string path)
        {
            return BKBSentencesLibrary.Instance.GetSentenceTrack(path).Normalize(90d, false);
        }
        
        #endregion
    }
}
