/*
 * This is the result record the flanker accumulator fills in. Its integer counts grow by one per
 * trial as results are added. The accuracy, average and median fields are written only when the
 * accumulator's Output runs, and until then they stay at 0. Accuracy is a fraction from 0 to 1,
 * and reaction times are in the units of responseTime minus presentationTime.
 */
using UnityEngine;
using EFMat;
using TaskPattern;

namespace EFMatFlanker
{
    public class EFMatFlankerAccumulatorOutput : EFMatAccumulatorOutput
    {
        public int totalTrials;
        public int totalCorrect;
        public int totalIncorrect;
        /// <summary>
        /// The trial count equals totalCorrect plus totalIncorrect plus totalNoResponse, because
        /// each trial is counted in exactly one of them.
        /// </summary>
        public int totalNoResponse;
        public float totalHitAccuracy;
        public double totalHitAverageReactionTime;
        public int totalCongruentHits;
        public int totalCongruentMisses;
        public int totalCongruentNoResponses;
        public float totalCongruentHitAccuracy;
        public double totalCongruentHitAverageReactionTime;
        public int totalIncongruentHits;
        public int totalIncongruentMisses;
        public int totalIncongruentNoResponses;
        public float totalIncongruentHitAccuracy;
        public double totalIncongruentHitAverageReactionTime;
        public int totalSwitchHits;
        public int totalSwitchMisses;
        public int totalSwitchNoResponses;
        public float totalSwitchHitAccuracy;
        public double totalSwitchHitAverageReactionTime;
        public int totalNonSwitchHits;
        public int totalNonSwitchMisses;
        public int totalNonSwitchNoResponses;
        public float totalNonSwitchHitAccuracy;
        public double totalNonSwitchHitAverageReactionTime;
        public double congruentHitMedianReactionTime;
        public double incongruentHitMedianReactionTime;
        public double switchHitMedianReactionTime;
        public double nonSwitchHitMedianReactionTime;
        public double totalHitMedianReactionTime;
    }
}
