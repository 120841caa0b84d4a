/*
 * Drives one numerical Stroop stage. Configure must run before PARTStart, whose coroutine builds
 * the shuffled trials, shows each pair after the ITI and waits for the first card tap or the
 * response deadline. Taps reach it through the Clicked events wired in Awake and land in the
 * shared chosen field, which each trial clears before its cards appear. Each trial is logged as it
 * ends. After the last one the trial log closes, the totals per problem type go to the battery
 * log, and done is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LightJson;
using RALNOFEN.Scripting;
using RALNOFEN.Utility;
using Stimuli;
using UnityEngine;
using UnityEngine.UI;

namespace NumericalStroop
{
    /// <summary>
    /// Runs the numerical Stroop trials on two cards: after the inter-trial pause both cards show
    /// their quantities, and the first tap on a card (or the end of the response time) ends the
    /// trial, with feedback when the stage asks for it. Each trial is a row of the
    /// NumericalStroopTrial log, and the run's totals are the stage's entry in the battery log.
    /// </summary>
    public class NumericalStroopEngine : MonoBehaviour
    {
        public enum StimType
        {
            Animals = 0,
            Dots,
            Numbers
        }

        [SerializeField] private NumericalStroopCard leftCard;
        [SerializeField] private NumericalStroopCard rightCard;
        [SerializeField] private Text feedbackText;

        private NumericalStroopTaskStageInfo stageInfo;
        private GlobalRuntimeContext scriptContext;
        /// <summary>
        /// The first card tapped in the current trial; null until a tap arrives.
        /// </summary>
        private Card chosen;

        public void Configure(NumericalStroopTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
        {
            this.stageInfo = stageInfo;
            this.scriptContext = scriptContext;
        }

        /// <summary>
        /// Runs every trial of the configured stage, then calls done.
        /// </summary>
        public void PARTStart(Action done)
        {
            StartCoroutine(Run(done));
        }

        private void Awake()
        {
            // Both cards feed one handler, so chosen records whichever is tapped first.
            leftCard.Clicked += CardClicked;
            rightCard.Clicked += CardClicked;
        }

        private void CardClicked(Card card)
        {
            // Keeps only the first tap, so a later tap on either card cannot change the answer.
            if (chosen == null) chosen = card;
        }

        private IEnumerator Run(Action done)
        {
            // A new unseeded Random on each run, so the numbers and the order differ between runs.
            List<CardPair> trials = NumericalStroopTask.BuildTrials(stageInfo, new System.Random());
            GeneralPartLog trialLog = LogManager.CreateGeneralLog("NumericalStroopTrial", stageInfo.Serialize(), scriptContext.Serialize());
            double startTime = Epoch.Time;
            var results = new List<(CardPair pair, bool responded, bool correct, double reactionTime)>();

            for (int trial = 0; trial < trials.Count; trial++)
            {
                CardPair pair = trials[trial];
                ShowCards(false);
                feedbackText.text = "";
                // The cards stay hidden for the whole inter-trial pause.
                yield return new WaitForSeconds((float)stageInfo.ITITime);

                leftCard.Initialize(pair.LeftNum.ToString(), false, stageInfo.StimType, pair.LeftStimSize, pair.ProblemType, Card.CardSize.Medium, null);
                rightCard.Initialize(pair.RightNum.ToString(), false, stageInfo.StimType, pair.RightStimSize, pair.ProblemType, Card.CardSize.Medium, null);
                // Cleared before the cards show, so the previous trial's choice is not reused.
                chosen = null;
                ShowCards(true);
                double shownTime = Epoch.Time;
                // Uses game time for the deadline but Epoch.Time for the reaction time. For
                // example, with ResponseTime 2 the wait ends at most 2 seconds after the cards
                // appear.
                float deadline = Time.time + (float)stageInfo.ResponseTime;
                yield return new WaitUntil(() => chosen != null || Time.time >= deadline);

                bool responded = chosen != null;
                // On equal numbers the right card would count as larger, but BuildTrials never
                // makes equal pairs because larger is drawn above smaller.
                Card larger = pair.LeftNum > pair.RightNum ? (Card)leftCard : rightCard;
                bool correct = responded && chosen == larger;
                // -1 marks a trial with no response.
                double reactionTime = responded ? Epoch.Time - shownTime : -1;
                results.Add((pair, responded, correct, reactionTime));
                leftCard.Obfuscate(true);
                rightCard.Obfuscate(true);

                trialLog.LogJsonObject(new JsonObject
                {
                    { "Trial", trial },
                    { "ProblemType", pair.ProblemType.ToString() },
                    { "StimType", stageInfo.StimType.ToString() },
                    { "LeftNumber", pair.LeftNum },
                    { "RightNumber", pair.RightNum },
                    { "LeftSize", pair.LeftStimSize.ToString() },
                    { "RightSize", pair.RightStimSize.ToString() },
                    { "Response", !responded ? "None" : chosen == leftCard ? "Left" : "Right" },
                    { "Correct", correct },
                    { "PresentationTime", shownTime },
                    { "ReactionTime", reactionTime }
                });

                if (stageInfo.ShowFeedback)
                {
                    // A timeout shows "Too slow" rather than "Incorrect".
                    feedbackText.text = !responded ? "Too slow" : correct ? "Correct" : "Incorrect";
                    yield return new WaitForSeconds((float)stageInfo.FeedbackTime);
                }
            }

            ShowCards(false);
            feedbackText.text = "";
            trialLog.CloseFile();

            // Misses counts wrong taps only, and timeouts go to NoResponse, so Hits + Misses +
            // NoResponse equals TotalTrials.
            var summary = new JsonObject
            {
                { "Parameters", stageInfo.Serialize() },
                { "TotalTrials", results.Count },
                { "Hits", results.Count(x => x.correct) },
                { "Misses", results.Count(x => x.responded && !x.correct) },
                { "NoResponse", results.Count(x => !x.responded) }
            };
            // Adds three keys for each problem type, such as CongruentTrials, CongruentHits and
            // CongruentMeanCorrectReactionTime. The mean is taken over correct trials only, so
            // hits at 0.5 and 0.7 seconds give 0.6, and a type with no hits gives 0.
            foreach (NumericalStroopTask.ProblemType type in Enum.GetValues(typeof(NumericalStroopTask.ProblemType)))
            {
                var ofType = results.Where(x => x.pair.ProblemType == type).ToList();
                var hits = ofType.Where(x => x.correct).ToList();
                summary.Add(type + "Trials", ofType.Count);
                summary.Add(type + "Hits", hits.Count);
                summary.Add(type + "MeanCorrectReactionTime", hits.Count > 0 ? hits.Average(x => x.reactionTime) : 0);
            }
            LogManager.GetBatteryLog().LogJsonObject("NumericalStroop", startTime, summary);

            // done may be null, in which case nothing is called.
            done?.Invoke();
        }

        private void ShowCards(bool show)
        {
            leftCard.gameObject.SetActive(show);
            rightCard.gameObject.SetActive(show);
        }
    }
}
