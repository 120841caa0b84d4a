/*
 * Game manager for the gamified foraging task. It moves an obstacle between trials, plays the
 * audio and particle stimulus, and keeps a score clamped to 0..1. WaitForStimulus runs
 * DoRunnerRestart. After a correct trial, that coroutine ramps the level speed back up and places
 * the obstacle ahead. After a wrong trial, it waits and replays the stimulus path. In both cases
 * it then calls the base SetupTask. ShowTrialFeedback stores each result, which chooses the next
 * restart branch, and updates the score.
 */
using System.Collections;

using UnityEngine;

using RALNOFEN.Audio;
using MoreMountains.InfiniteRunnerEngine;

namespace GamifiedForagingTask
{
    public class ForagingGameManagerRunner : ForagingGameManager
    {
        [SerializeField]
        private ForagingObstacle foragingObstacle;

        /// <summary>
        /// This starts true, so the first restart takes the ramp-up branch.
        /// </summary>
        private bool previousTrialCorrect = true;

        private float scoreValue;

        /// <summary>
        /// This is null while stageInfo is unset. The cast throws if GamifiedProperties is of any
        /// other type.
        /// </summary>
        protected ForagingGamified3D foragingProperties => this.stageInfo != null ? (ForagingGamified3D) this.stageInfo.GamifiedProperties : null;

        private void Start()
        {
            // When the obstacle reaches its distance, the stimulus path plays. That path is what
            // finally sets setupDone.
            foragingObstacle.OnReachedDistance.AddListener(() => { this.StartCoroutine(this.DoShowPath()); });
            foragingObstacle.gameObject.SetActive(false);
            // The displayed score starts at 0, matching the default of scoreValue.
            GamifiedRunnerTask.ScoreCalculator.InvokeScoreChange(0);
        }

        private IEnumerator DoShowPath()
        {
            this.ralnoFenClipPlayer.PlayStream(this.audioStimulus);
            float duration = (float) this.audioStimulus.Duration();
            this.particleElements.PlayStimulus(duration);
            // Setting the speed to 0 halts the runner while the stimulus plays.
            LevelManager.Instance.SetSpeed(0f);
            yield return new WaitForSeconds(duration);
            
            //Only show clue if allowed
            if (this.foragingStageInfo.UseClues)
            {
                foreach (ForagingLine line in this.lines)
                {
                    line.ShowClue();
                }
            }
            
            // setupDone is set only after the stimulus wait and any clues.
            this.setupDone = true;
        }

        protected override void SetupTask(IGamifiedTaskStageInfo stageInfo, TaskPattern.ITaskConfig taskConfig)
        {
            // This only stores the config. The base setup runs at the end of DoRunnerRestart,
            // after the restart motion.
            this.taskConfig = taskConfig;
        }

        protected override IEnumerator WaitForStimulus()
        {
            yield return this.StartCoroutine(this.DoRunnerRestart());
        }

        private IEnumerator DoRunnerRestart()
        {
            if (this.previousTrialCorrect)
            {
                this.StartCoroutine(this.foragingObstacle.FadeCanvas(false));
            }
            
            yield return new WaitForSeconds(0.6f);

            this.foragingObstacle.SetCanvasScale((float) this.foragingProperties.SafeZone);

            if (this.previousTrialCorrect)
            {
                float timer = 0f;
                while (timer < 1f)
                {
                    //Slowly ramp up speed
                    LevelManager.Instance.SetSpeed(Mathf.Lerp(0f, 10f, timer / 1f));
                    timer += Time.deltaTime;
                    yield return null;
                }

                LevelManager.Instance.SetSpeed(10);
                this.foragingObstacle.gameObject.SetActive(true);

                float t = (float) this.foragingStageInfo.TrialIntervalMs.GetInterTrialTime() / 1000;
                // For example, a 1500 ms interval gives t = 1.5, so the obstacle is placed 15
                // units ahead, the distance covered at speed 10 in that time.
                this.foragingObstacle.ResetPosition(t * 10f); //Our speed is 10
            }
            else
            {
                // After a wrong trial there is no ramp-up. The interval passes as a plain wait,
                // then the visuals reset and the stimulus replays.
                yield return new WaitForSeconds((float) this.foragingStageInfo.TrialIntervalMs.GetInterTrialTime() / 1000);
                this.foragingObstacle.ResetVisuals();
                // DoShowPath is started without being awaited, so the base SetupTask below runs
                // while the stimulus is still playing.
                this.StartCoroutine(this.DoShowPath());
            }
            
            base.SetupTask(this.stageInfo, this.taskConfig);
        }

        protected override void ShowTrialFeedback(TaskPattern.ITaskTrialFeedbackProperties feedback)
        {
            base.ShowTrialFeedback(feedback);
            var props = (ForagingTask.ForagingTaskFeedbackProperties) feedback;
            var result = props.GetResult();
            // The stored result chooses which branch the next DoRunnerRestart takes.
            this.previousTrialCorrect = result;

            this.foragingObstacle.SuccessFeedback(result, this.player.transform);

            if (result)
            {
                this.scoreValue += (float) this.foragingProperties.ScoreWin;
            }
            else
            {
                this.scoreValue -= (float) this.foragingProperties.ScoreLose;
            }

            // For example, with ScoreWin 0.1, a score of 0.95 rises to 1.05 and is clamped to 1. A
            // loss at 0 stays at 0.
            this.scoreValue = Mathf.Clamp01(this.scoreValue);
            GamifiedRunnerTask.ScoreCalculator.InvokeScoreChange(this.scoreValue);
        }
    }
}
