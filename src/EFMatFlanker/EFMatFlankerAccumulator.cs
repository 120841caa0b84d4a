/*
 * Tallies flanker trial outcomes and turns them into accuracy and reaction-time statistics,
 * overall and split by congruency and by switch versus non-switch trials. Each trial is passed in
 * through AddResults, which lazily sets up the output object and the lists and then hands off to
 * DoAddResults, where the counters, the running sums and the per-category lists are updated.
 * SetTrialData has to be called before each trial is added, because the congruency category is
 * read from _trialData and not from the result. Output derives accuracy, mean and median from that
 * running state and writes them into the same output object the counters live in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerAccumulator : EFMatAccumulator
    {
        /// <summary>
        /// Each hit reaction time is kept in these lists only so medians can be taken later; the
        /// means come from the running sums declared below.
        /// </summary>
        protected List<double> hitCongruentResponseTimesMS { get; set; }
        protected List<double> hitIncongruentResponseTimesMS { get; set; }
        protected List<double> hitSwitchResponseTimesMS { get; set; }
        protected List<double> hitNonSwitchResponseTimesMS { get; set; }
        protected List<double> hitResponseTimesMS { get; set; }
        private EFMatFlankerAccumulatorOutput _output { get { return AccumulatorOutput as EFMatFlankerAccumulatorOutput; } }
        private EFMatCongruencyDatasetItem _trialData;
        private double _totalHitReactionTime;
        private double _congruentHitTotalReactionTime;
        private double _incongruentHitTotalReactionTime;
        private double _switchHitTotalReactionTime;
        private double _nonSwitchHitTotalReactionTime;
        /// <summary>
        /// On the first call this creates the output object and all five lists, so no separate
        /// setup is needed; every call then goes through DoAddResults.
        /// </summary>
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (AccumulatorOutput == null)
            {
                AccumulatorOutput = CreateOutputObject();
            }
            if (hitCongruentResponseTimesMS == null) { hitCongruentResponseTimesMS = new List<double>(); }
            if (hitIncongruentResponseTimesMS == null) { hitIncongruentResponseTimesMS = new List<double>(); }
            if (hitSwitchResponseTimesMS == null) { hitSwitchResponseTimesMS = new List<double>(); }
            if (hitNonSwitchResponseTimesMS == null) { hitNonSwitchResponseTimesMS = new List<double>(); }
            if (hitResponseTimesMS == null) { hitResponseTimesMS = new List<double>(); }
            DoAddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// Reaction time here is responseTime minus presentationTime. For example, presented at
        /// 1000 and answered at 1450 gives 450. Only trials that did not time out and were correct
        /// add to the sums and lists.
        /// </summary>
        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            EFMatFlankerTaskTrialResult flankerResult = taskTrialResult as EFMatFlankerTaskTrialResult;
            _output.totalTrials ++;

            // Each trial lands in exactly one of correct, incorrect or no response. A timeout wins
            // over isCorrect, so a timed-out trial flagged correct is counted only as no response.
            _output.totalCorrect = !flankerResult.timedOut && flankerResult.isCorrect ? _output.totalCorrect + 1 : _output.totalCorrect;
            _output.totalIncorrect = !flankerResult.timedOut && !flankerResult.isCorrect ? _output.totalIncorrect + 1 : _output.totalIncorrect;
            // Misses and timeouts add 0, so this sum always matches the trials counted in
            // totalCorrect.
            _totalHitReactionTime += flankerResult.timedOut || !flankerResult.isCorrect ? 0 : (flankerResult.responseTime - flankerResult.presentationTime);
            _output.totalNoResponse = flankerResult.timedOut ? _output.totalNoResponse + 1 : _output.totalNoResponse;

            if(!flankerResult.timedOut && flankerResult.isCorrect){
                hitResponseTimesMS.Add((double)(flankerResult.responseTime - flankerResult.presentationTime));

                // Any trial type other than Congruent goes into the incongruent list here, while
                // the incongruent counters below test for Incongruent explicitly.
                if (_trialData.trialType == EFMatCongruencyDatasetItem.TrialType.Congruent) {
                    hitCongruentResponseTimesMS.Add((double)(flankerResult.responseTime - flankerResult.presentationTime));
                } else {
                    hitIncongruentResponseTimesMS.Add((double)(flankerResult.responseTime - flankerResult.presentationTime));
                }

                if (flankerResult.isSwitchTrial) {
                    hitSwitchResponseTimesMS.Add((double)(flankerResult.responseTime - flankerResult.presentationTime));
                } else {
                    hitNonSwitchResponseTimesMS.Add((double)(flankerResult.responseTime - flankerResult.presentationTime));
                }
            }

            // The congruent and incongruent blocks use the same hit, miss and no-response rules as
            // the overall totals, restricted to the trial type set through SetTrialData.
            _output.totalCongruentHits = _trialData.trialType == EFMatCongruencyDatasetItem.TrialType.Congruent && !flankerResult.timedOut && flankerResult.isCorrect ? _output.totalCongruentHits + 1 : _output.totalCongruentHits;
            _output.totalCongruentMisses = _trialData.trialType == EFMatCongruencyDatasetItem.TrialType.Congruent && !flankerResult.timedOut && !flankerResult.isCorrect ? _output.totalCongruentMisses + 1 : _output.totalCongruentMisses;
            _output.totalCongruentNoResponses = _trialData.trialType == EFMatCongruencyDatasetItem.TrialType.Congruent && flankerResult.timedOut ? _output.totalCongruentNoResponses + 1 : _output.totalCongruentNoResponses;
            _congruentHitTotalReactionTime = _trialData.trialType == EFMatCongruencyDatasetItem.TrialType.Congruent && !flankerResult.timedOut && flankerResult.isCorrect ? _congruentHitTotalReactionTime + (flankerResult.responseTime - flankerResult.presentationTime) : _congruentHitTotalReactionTime + 0;
            
            _output.totalIncongruentHits = _trialData.trialType == EFMatCongruencyDatasetItem.TrialType.Incongruent && !flankerResult.timedOut && flankerResult.isCorrect ? _output.totalIncongruentHits + 1 : _output.totalIncongruentHits;
            _output.totalIncongruentMisses = _trialData.trialType == EFMatCongruencyDatasetItem.TrialType.Incongruent && !flankerResult.timedOut && !flankerResult.isCorrect ? _output.totalIncongruentMisses + 1 : _output.totalIncongruentMisses;
            _output.totalIncongruentNoResponses = _trialData.trialType == EFMatCongruencyDatasetItem.TrialType.Incongruent && flankerResult.timedOut ? _output.totalIncongruentNoResponses + 1 : _output.totalIncongruentNoResponses;
            _incongruentHitTotalReactionTime = _trialData.trialType == EFMatCongruencyDatasetItem.TrialType.Incongruent && !flankerResult.timedOut && flankerResult.isCorrect ? _incongruentHitTotalReactionTime + (flankerResult.responseTime - flankerResult.presentationTime) : _incongruentHitTotalReactionTime + 0;

            // The switch grouping is independent of congruency, so every trial is counted once in
            // a congruency group and once in a switch group.
            _output.totalSwitchHits = flankerResult.isSwitchTrial && !flankerResult.timedOut && flankerResult.isCorrect ? _output.totalSwitchHits + 1 : _output.totalSwitchHits;
            _output.totalSwitchMisses = flankerResult.isSwitchTrial && !flankerResult.timedOut && !flankerResult.isCorrect ? _output.totalSwitchMisses + 1 : _output.totalSwitchMisses;
            _output.totalSwitchNoResponses = flankerResult.isSwitchTrial && flankerResult.timedOut ? _output.totalSwitchNoResponses + 1 : _output.totalSwitchNoResponses;
            _switchHitTotalReactionTime = flankerResult.isSwitchTrial && !flankerResult.timedOut && flankerResult.isCorrect ? _switchHitTotalReactionTime + (flankerResult.responseTime - flankerResult.presentationTime) : _switchHitTotalReactionTime + 0;

            _output.totalNonSwitchHits = !flankerResult.isSwitchTrial && !flankerResult.timedOut && flankerResult.isCorrect ? _output.totalNonSwitchHits + 1 : _output.totalNonSwitchHits;
            _output.totalNonSwitchMisses = !flankerResult.isSwitchTrial && !flankerResult.timedOut && !flankerResult.isCorrect ? _output.totalNonSwitchMisses + 1 : _output.totalNonSwitchMisses;
            _output.totalNonSwitchNoResponses = !flankerResult.isSwitchTrial && flankerResult.timedOut ? _output.totalNonSwitchNoResponses + 1 : _output.totalNonSwitchNoResponses;
            _nonSwitchHitTotalReactionTime = !flankerResult.isSwitchTrial && !flankerResult.timedOut && flankerResult.isCorrect ? _nonSwitchHitTotalReactionTime + (flankerResult.responseTime - flankerResult.presentationTime) : _nonSwitchHitTotalReactionTime + 0;
        }

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new EFMatFlankerAccumulatorOutput();
        }

        /// <summary>
        /// Every derived value is recomputed from the counters and sums on each call, so this can
        /// be called at any point and again later.
        /// </summary>
        public override ITaskAccumulatorOutput Output()
        {
            // Accuracy counts no-responses as trials. For example, 8 hits, 1 miss and 1 no
            // response give 8 / 10 = 0.8. With zero hits the result is 0, which also avoids
            // dividing by zero when the category is empty.
            _output.totalCongruentHitAccuracy = _output.totalCongruentHits == 0 ? 0f : (float)_output.totalCongruentHits / (float)(_output.totalCongruentHits + _output.totalCongruentMisses + _output.totalCongruentNoResponses);
            // The mean is the hit sum over the hit count. For example, 3 congruent hits totalling
            // 1500 give 500. A zero sum yields 0 without dividing.
            _output.totalCongruentHitAverageReactionTime = _congruentHitTotalReactionTime == 0 ? 0 : _congruentHitTotalReactionTime / (double)_output.totalCongruentHits;
            _output.totalIncongruentHitAccuracy = _output.totalIncongruentHits == 0 ? 0f : (float)_output.totalIncongruentHits / (float)(_output.totalIncongruentHits + _output.totalIncongruentMisses + _output.totalIncongruentNoResponses);
            _output.totalIncongruentHitAverageReactionTime = _incongruentHitTotalReactionTime == 0 ? 0 : _incongruentHitTotalReactionTime / (double)_output.totalIncongruentHits;
            _output.totalSwitchHitAccuracy = _output.totalSwitchHits == 0 ? 0f : (float)_output.totalSwitchHits / (float)(_output.totalSwitchHits + _output.totalSwitchMisses + _output.totalSwitchNoResponses);
            _output.totalSwitchHitAverageReactionTime = _switchHitTotalReactionTime == 0 ? 0 : _switchHitTotalReactionTime / (double)_output.totalSwitchHits;
            _output.totalNonSwitchHitAccuracy = _output.totalNonSwitchHits == 0 ? 0f : (float)_output.totalNonSwitchHits / (float)(_output.totalNonSwitchHits + _output.totalNonSwitchMisses + _output.totalNonSwitchNoResponses);
            _output.totalNonSwitchHitAverageReactionTime = _nonSwitchHitTotalReactionTime == 0 ? 0 : _nonSwitchHitTotalReactionTime / (double)_output.totalNonSwitchHits;
            _output.totalHitAccuracy = _output.totalCorrect == 0 ? 0f : (float)_output.totalCorrect / (float)(_output.totalCorrect + _output.totalIncorrect + _output.totalNoResponse);
            _output.totalHitAverageReactionTime = _totalHitReactionTime == 0 ? 0 : _totalHitReactionTime / (double)_output.totalCorrect;
            // Each median uses only hit reaction times. An empty list, with no hits in that
            // category, gives 0.
            _output.totalHitMedianReactionTime = CalculateMedianResponseTime(hitResponseTimesMS);
            _output.congruentHitMedianReactionTime = CalculateMedianResponseTime(hitCongruentResponseTimesMS);
            _output.incongruentHitMedianReactionTime = CalculateMedianResponseTime(hitIncongruentResponseTimesMS);
            _output.switchHitMedianReactionTime = CalculateMedianResponseTime(hitSwitchResponseTimesMS);
            _output.nonSwitchHitMedianReactionTime = CalculateMedianResponseTime(hitNonSwitchResponseTimesMS);
            return _output;
        }

        /// <summary>
        /// This sets the dataset item that DoAddResults uses for the congruency split of the next
        /// trial added.
        /// </summary>
        public void SetTrialData(EFMatCongruencyDatasetItem trialData) {
            _trialData = trialData;
        }

        /// <summary>
        /// For an odd count the middle element is returned; for example, [300, 400, 500] gives 400.
        /// For an even count the two middle elements are averaged; for example, [300, 400, 500,
        /// 700] gives (400 + 500) / 2 = 450.
        /// </summary>
        double CalculateMedianResponseTime(List<double> responseTimesMS) {
            if (responseTimesMS.Count == 0) {
                return 0;
            } else {
                // The sort reorders the stored list in place. Later appends and re-sorts still
                // give the right median, because the median does not depend on the order of
                // insertion.
                responseTimesMS.Sort();
                return responseTimesMS.Count % 2 == 1 ? responseTimesMS[responseTimesMS.Count / 2] : (responseTimesMS[(responseTimesMS.Count / 2) -1] + responseTimesMS[responseTimesMS.Count / 2]) / 2;
            }
        }
    }
}
