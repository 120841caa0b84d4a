/*
 * Runs the gamified foraging trial. A player moves around the origin among lines drawn outward at
 * even angles, one per response word, each carrying that word's audio segment and its own noise.
 * SetupScene sizes the player and builds the noise renderer, and SetupTrialResponse clears the
 * previous trial and builds new lines. SetupTrialStimulus plays the target word after the
 * inter-trial interval and only then sets setupDone. That flag lets Update move the player, play
 * background noise outside the safe zone and check collisions. The trial ends once, through
 * resultAction: with a line's value after it is heard through and validated, or with -1 on
 * timeout.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Audio;
using RALNOFEN.Categorical;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Parameters.Dataset;
using RALNOFEN.Splines;
using Stimuli;
using Stimuli.Response;
using Stimuli.Loops;
using GamifiedTask;
using GamifiedRunnerTask;
using TaskPattern;
using UnityEngine;

namespace GamifiedForagingTask
{
    public class ForagingGameManager : GameManager
    {
        [SerializeField] private GameObject endScreenPopUp;
        [SerializeField] protected ForagingPlayer player;
        [SerializeField] private GameObject foragingLinePrefab;
        [SerializeField] private RALNOFENClipPlayer noiseClipPlayer;
        [SerializeField] private AudioClip goodClip;
        [SerializeField] private AudioClip badClip;
        /// <summary>
        /// Index i matches response index i, because the list is cleared before each trial's lines
        /// are created in response order.
        /// </summary>
        protected List<ForagingLine> lines = new List<ForagingLine>();
        protected ITaskConfig taskConfig;
        protected RALNOFENClipPlayer ralnoFenClipPlayer;
        protected GamifiedRunnerTaskParticleElements particleElements;
        protected IBGCStream audioStimulus;
        private IBGCStream noiseStimulus;
        /// <summary>
        /// Callback from AddListeners that receives the chosen value, or -1 on timeout. It runs at
        /// most once per trial because doneWithTrial is set before it is reached.
        /// </summary>
        private Action<int> resultAction;
        /// <summary>
        /// The line the player is touching now; null when touching none.
        /// </summary>
        private ForagingLine currentCollider;
        /// <summary>
        /// False until the stimulus has finished playing; Update does nothing while it is false.
        /// </summary>
        protected bool setupDone;
        private StimulusCollectionRenderer noiseRenderer;
        /// <summary>
        /// Seconds of active play in this trial, summed from Time.deltaTime and reset in
        /// SetupTrialResponse.
        /// </summary>
        private float timeOutTimer;
        /// <summary>
        /// Set as soon as a result is decided, so Update stops moving the player, playing noise and
        /// checking collisions.
        /// </summary>
        private bool doneWithTrial;
        private AudioSource feedbackAudioSource;
        protected ForagingTask.ForagingTaskStageInfo foragingStageInfo => (ForagingTask.ForagingTaskStageInfo) stageInfo;
        protected ForagingGamifiedPropertyGroup foragingProperties => stageInfo == null ? null : (ForagingGamifiedPropertyGroup) stageInfo.GamifiedProperties;

        protected override void Awake()
        {
            base.Awake();
            
            ralnoFenClipPlayer = GetComponent<RALNOFENClipPlayer>();
            particleElements = player.GetComponentInChildren<GamifiedRunnerTaskParticleElements>();
        }

        protected override void SetupScene(IGamifiedTaskStageInfo stageInfo)
        {
            base.SetupScene(stageInfo);
            player.transform.localScale = Vector3.one * (float) foragingProperties.PlayerSize;
            // The collider radius is in local units and is scaled by localScale, so the world
            // radius is PlayerSize/2 plus LineSize/2. With PlayerSize 2 and LineSize 1, the local
            // radius is 0.5 + 0.5/2 = 0.75, which is 1.5 in world units.
            player.GetComponent<CircleCollider2D>().radius = 0.5f + (float) ((foragingProperties.LineSize / 2D) / foragingProperties.PlayerSize);
            
            // The background noise renderer is built once per scene; each trial draws a fresh clip
            // from it in SetupTrialResponse.
            noiseRenderer = foragingStageInfo.Noise.ConstructSound();
            
            // A separate source for the good and bad feedback clips, at 0.6 volume and without
            // looping.
            feedbackAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
            feedbackAudioSource.loop = false;
            feedbackAudioSource.volume = 0.6f;
        }

        protected override void SetupTask(IGamifiedTaskStageInfo stageInfo, ITaskConfig taskConfig)
        {
            base.SetupTask(stageInfo, taskConfig);
            this.taskConfig = taskConfig;
        }

        /// <summary>
        /// Builds one audio segment per response item, then one line per segment, in the same
        /// order.
        /// </summary>
        private void CreateLines(ForagingTask.ForagingItem[] response)
        {
            List<SegmentStream> streams = new List<SegmentStream>();
            StimulusCollectionRenderer renderer = foragingStageInfo.Response1.ConstructSound();

            var voiceRenderer = renderer.GetVoiceRenderer();

            foreach (var item in response)
            {
                var word = item.GetWord();
                IBGCStream stream = voiceRenderer.GetVoice(item.GetAudioPath());
                // Cuts the word out of its recording by its start and end times (ms; the offset
                // in samples), with Hamming windows on both ends. For example, start 1200 and end
                // 1800 give a 0.6 s segment.
                var segmentor = new Stimuli.Transforms.SegmentorTransform {
                    ApplyToTargetInterval = true,
                    randomStart = false,
                    offset = (int) System.Math.Round(word.start_time * stream.SamplingRate / 1000D),
                    StimulusDuration = new Stimuli.FixedSimpleStimulusDuration() { Value = word.end_time - word.start_time },
                    WindowingFunctionStart = new Stimuli.Transforms.HammingWindow(),
                    WindowingFunctionEnd = new Stimuli.Transforms.HammingWindow()
                };

                // The cut segment is expanded to two channels.
                stream = segmentor.ApplyTransform(stream, true).UpChannel(2);

                // A new noise clip is built for each word and truncated to the word's duration, so
                // a line's noise lasts no longer than its word. When the renderer gives no clip,
                // the line gets null noise.
                renderer.SeriesBuildMethod(true, 1);
                IBGCStream noiseStream = renderer.GetClip(1);
                if (noiseStream != null)
                    noiseStream = noiseStream.Truncate(stream.Duration());
                streams.Add(new SegmentStream() { stimuliStream = stream, noiseStream = noiseStream });
            }
            // Called with startAngle 0, so the first line always sits at angle 0.
            CreateLines(streams.Count, 0, streams);
            // Each line's clue is its word.
            for (int i = 0; i < response.Length; i++)
                lines[i].SetClue(response[i].word);
        }

        /// <summary>
        /// Spreads lineNum lines evenly over 360 degrees: with 4 lines the step is 90, and the base
        /// angles are 0, 90, 180 and 270. DrawLine receives angle times Randomness as its
        /// randomness, e.g. 18 with 4 lines and Randomness 0.2. With no responses the loop never
        /// runs.
        /// </summary>
        private void CreateLines(float lineNum, float startAngle, List<SegmentStream> streams)
        {
            float angle = 360f / lineNum;

            for (int i = 0; i < lineNum; i++)
            {
                var line = Instantiate(foragingLinePrefab, transform).GetComponent<ForagingLine>();
                line.Init(
                    (float) foragingProperties.LineSize,
                    streams[i].stimuliStream, 
                    streams[i].noiseStream,
                    foragingStageInfo.FilterStimuli,
                    foragingStageInfo.FilterNoise,
                    i,
                    foragingStageInfo.UseClues
                    );
                float randomness = angle * (float) foragingProperties.Randomness;
                line.DrawLine(startAngle + (angle * i), randomness, (float) foragingProperties.SafeZone, foragingProperties.Segments);
                lines.Add(line);
            }
        }

        /// <summary>
        /// Input is live only between the end of the stimulus and the moment a result is decided.
        /// </summary>
        private void Update()
        {


            if (!setupDone || doneWithTrial) return;

            if (foragingStageInfo.UseTimeOut)
            {
                timeOutTimer += Time.deltaTime;
                // TimeOutTime is in milliseconds and the timer in seconds. A value of 15000 ends
                // the trial once more than 15 s of active play have passed.
                if (timeOutTimer > foragingStageInfo.TimeOutTime.GetTimeOutTime() / 1000D)
                {
                    // doneWithTrial is set before the callback, so no later frame can report a
                    // second result.
                    doneWithTrial = true;
                    resultAction.Invoke(-1);
                    return;
                }
            }

            // Movement comes first, so noise and collisions are judged at the player's new
            // position.
            player.UpdateMovement();
            PlayNoise();
            ProcessCollisions();
        }

        /// <summary>
        /// Only the first colliding line in list order is handled each frame. With no collision,
        /// the current line is stopped and released.
        /// </summary>
        private void ProcessCollisions()
        {
            bool collisionDetected = false;
            foreach (ForagingLine line in lines)
            {
                if (line.CheckCollision())
                {
                    HandleCollision(line);
                    collisionDetected = true;
                    break;
                }
            }

            if (!collisionDetected)
            {
                ResetCurrentCollider();
            }
        }

        /// <summary>
        /// Touching a new line makes it current and starts its audio. Staying on the same line
        /// until its audio ends validates the segment. If it is valid, the result is submitted
        /// after one second. If not, the line is stopped and released, so touching it in the next
        /// frame counts as a new contact and replays it.
        /// </summary>
        private void HandleCollision(ForagingLine line)
        {
            if (currentCollider != line)
            {
                currentCollider = line;
                currentCollider.Play();
            }
            else if (!currentCollider.IsPlaying)
            {
                if (currentCollider.ValidateSegment())
                {
                    StartCoroutine(WaitForSeconds(currentCollider));
                }
                else
                {
                    ResetCurrentCollider();
                }
            }
        }

        /// <summary>
        /// Background noise loops while the player is farther than SafeZone from the world origin
        /// and stops inside it. Reset rewinds it, so the next exit plays it from the start. Nothing
        /// happens when no noise clip exists.
        /// </summary>
        private void PlayNoise()
        {
            if (noiseStimulus == null)
                return;
            if (Vector3.Distance(player.transform.position, Vector3.zero) > (float) foragingProperties.SafeZone)
            {
                if (!noiseClipPlayer.IsPlaying)
                    noiseClipPlayer.PlayStream(noiseStimulus.Loop());
            }
            else if (noiseClipPlayer.IsPlaying)
            {
                noiseClipPlayer.Stop();
                noiseStimulus.Reset();
            }
        }

        private void ResetCurrentCollider()
        {
            // Does nothing when no line is current.
            if (currentCollider == null) return;

            currentCollider.Stop();
            currentCollider = null;
        }

        protected override void AddListeners(Action<int> callback)
        {
            resultAction = callback;
        }

        /// <summary>
        /// Prepares a new trial: old lines are destroyed, the player is reset, any noise is
        /// stopped, and a new noise clip is drawn when the stage has noise stimuli. setupDone is
        /// cleared so Update idles until WaitForStimulus finishes, and the timer and doneWithTrial
        /// are reset.
        /// </summary>
        protected override void SetupTrialResponse(ITaskViewConfig config)
        {
            Debug.Log("SetupTrialResponse");
            foreach (var line in lines)
            {
                Destroy(line.gameObject);
            }
            lines.Clear();
            player.Reset();
            if (noiseStimulus != null)
                noiseClipPlayer.Stop();
            if (foragingStageInfo.Noise.Stimuli.Count > 0)
            {
                noiseRenderer.SeriesBuildMethod(true, 0);
                noiseStimulus = noiseRenderer.GetClip(0);
            }
            
            // The config must be a ForagingTaskResponseViewConfig; any other type makes the direct
            // cast throw InvalidCastException.
            CreateLines(((ForagingTask.ForagingTaskResponseViewConfig) config).responses);
            setupDone = false;
            timeOutTimer = 0;
            doneWithTrial = false;
        }

        protected override void ShowTrialFeedback(ITaskTrialFeedbackProperties feedback)
        {
            var result = ((ForagingTask.ForagingTaskFeedbackProperties) feedback).GetResult();
            // Feedback is both visual, through the player's particle elements, and audible,
            // through goodClip or badClip.
            particleElements.ShowFeedback(result);
            feedbackAudioSource.PlayOneShot(result ? goodClip : badClip);
            Debug.Log("feedback " + result);
        }

        protected override void EndGame()
        {
            base.EndGame();
            endScreenPopUp.SetActive(true);
        }

        protected override void SetupTrialStimulus(ITaskViewConfig config)
        {
            Debug.Log("SetupTrialStimulus");
            // When the config is not a ForagingTaskStimulusViewConfig, its type is only logged, no
            // stimulus plays and setupDone stays false.
            var stimConfig = config as ForagingTask.ForagingTaskStimulusViewConfig;

            if (stimConfig != null)
            {
                // GetStimulus returns null when the item config has no audio stimulus.
                var audio = stimConfig.GetStimulus<IBGCStream>();
                audioStimulus = audio;

                StartCoroutine(WaitForStimulus());
            }
            else
            {
                Debug.Log(config.GetType());
            }
        }

        /// <summary>
        /// The inter-trial interval is given in milliseconds, so 1500 waits 1.5 s. The stimulus
        /// then plays with matching particles. Only after its full duration is input enabled and,
        /// when UseClues is set, are the clues shown, so clues never appear while the target is
        /// playing.
        /// </summary>
        protected virtual System.Collections.IEnumerator WaitForStimulus()
        {
            yield return new WaitForSeconds((float)foragingStageInfo.TrialIntervalMs.GetInterTrialTime() / 1000);

            ralnoFenClipPlayer.PlayStream(audioStimulus);
            particleElements.PlayStimulus((float)audioStimulus.Duration());
            yield return new WaitForSeconds((float)audioStimulus.Duration());
            setupDone = true;
            if (foragingStageInfo.UseClues)
                ShowClues();
        }
        private void ShowClues()
        {
            foreach (var line in lines)
            {
                line.ShowClue();
            }
        }

        /// <summary>
        /// doneWithTrial is set at once, so the player is frozen and the timeout stops during the
        /// one-second wait before the line's value is reported.
        /// </summary>
        private System.Collections.IEnumerator WaitForSeconds(ForagingLine line)
        {
            doneWithTrial = true;
            yield return new WaitForSeconds(1f);

            resultAction.Invoke(line.GetValue());

        }

        /// <summary>
        /// Pairs a word segment with its noise clip; entry i belongs to response i.
        /// </summary>
        private class SegmentStream
        {
            public IBGCStream stimuliStream;
            public IBGCStream noiseStream;
        }
    }
}
