/*
 * Turns one task's collectible accuracy and navigation error count into scores, and combines
 * several tasks into a session score. The constructor computes a banded accuracy score and a crash
 * score chosen by difficulty class, and TotalScore adds the two. CalculateSessionScore adds a
 * participation score based on the task count, a banded score for the average accuracy, and the
 * average crash score.
 */
using System.Collections.Generic;
using System.Linq;
using LightJson;
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskOutput : ITaskOutput
    {
        /// <summary>
        /// Maps accuracy to points in bands: 0.95+ gives 6.5, 0.9+ gives 5, 0.8+ gives 4, 0.7+
        /// gives 3, 0.6+ gives 2, 0.5+ gives 1, and anything lower gives 0. The tiny EPSILON lifts
        /// values that sit a rounding error below a boundary, so 0.8999999999 scores 5. NaN fails
        /// every comparison and scores 0.
        /// </summary>
        private static double CalculateAccuracyScore(double accuracy)
        {
            // adjust epsilon if necessary. Should be small but not super tiny like 10^-16 just because
            // we don't expect an amount of error less than 10^-8
            double EPSILON = 1e-8; 
            accuracy += EPSILON;
        
            if (accuracy >= 0.8)
            {
                if (accuracy >= 0.95) return 6.5;
                if (accuracy >= 0.9) return 5;
                return 4;
            }
            if (accuracy >= 0.6)
            {
                if (accuracy >= 0.7) return 3;
                return 2;
            }
            if (accuracy >= 0.5) return 1;
            return 0;
        }
        /// <summary>
        /// Easy always scores 1.5. Medium: up to 2 errors give 1.5, 3 to 4 give 1, 5 gives 0.5,
        /// more give 0. Hard: up to 3 give 1.5, 4 to 5 give 1, 6 to 7 give 0.5, more give 0. Any
        /// other class scores 0.
        /// </summary>
        private static double CalculateCrashScore(GoNoGoDifficultyClass difficulty, double navErrors)
        {
            switch(difficulty)
            {
                case GoNoGoDifficultyClass.Easy:
                    return 1.5;
                case GoNoGoDifficultyClass.Medium:
                    if (navErrors <= 4)
                    {
                        if (navErrors <= 2)
                            return 1.5;
                        return 1;
                    }
                    if (navErrors <= 5)
                        return 0.5;
                    return 0;
                case GoNoGoDifficultyClass.Hard:
                    if (navErrors <= 5)
                    {
                        if (navErrors <= 3)
                            return 1.5;
                        return 1;
                    }
                    if (navErrors <= 7)
                        return 0.5;
                    return 0;
                default:
                    return 0;
            }
        }
        
        public double CollectibleAccuracy { get; private set; }
        public int CollectibleCorrectCount { get; private set; }
        public int NavigationErrorCount { get; private set; }
        
        public double AccuracyScore { get; private set; }
        public double CrashScore { get; private set; }
        /// <summary>
        /// Recomputed on each read; the most it can be is 6.5 + 1.5 = 8.
        /// </summary>
        public double TotalScore
        {
            get
            {
                return CrashScore + AccuracyScore;
            }
        }

        public GoNoGoTaskOutput(GoNoGoDifficultyClass difficulty, double accuracy, int numCollectiblesCorrect, int numNavErrors)
        {
            this.CollectibleAccuracy = accuracy;
            this.CollectibleCorrectCount = numCollectiblesCorrect;
            this.NavigationErrorCount = numNavErrors;
            this.AccuracyScore = CalculateAccuracyScore(accuracy);
            this.CrashScore = CalculateCrashScore(difficulty, numNavErrors);
        }


        /// <summary>
        /// Participation: 3 or more tasks give 3.5, 2 give 2, fewer give 0. Average on an empty
        /// list throws InvalidOperationException.
        /// </summary>
        public static double CalculateSessionScore(List<GoNoGoTaskOutput> outputs)
        {
            double participationScore = 0;
            int numTasks = outputs.Count;
            
            if (numTasks >= 3)
            {
                participationScore = 3.5;
            }
            else if (numTasks >= 2)
            {
                participationScore = 2;
            }
            else
            {
                participationScore = 0;
            }

            double totalAccuracyScore = 0;
            // Session bands use the same thresholds as the per-task ones but pay 3.0, 2.5, 2.0,
            // 1.5, 1.0, 0.5 and 0. E.g. three tasks at 0.9, 0.95 and 1.0 with crash scores 1.5, 1
            // and 0.5 give 3.5 + 3.0 + 1 = 7.5.
            double avgAccuracy = outputs.Average((x) => x.CollectibleAccuracy);
            
            // Epsilon to make sure we're rounding to nearest thousandth
            avgAccuracy += 1e-8;
            if (avgAccuracy >= 0.8)
            {
                if (avgAccuracy >= 0.95) totalAccuracyScore = 3.0;
                else if (avgAccuracy >= 0.9) totalAccuracyScore = 2.5;
                else totalAccuracyScore = 2.0;
            }
            else if (avgAccuracy >= 0.6)
            {
                if (avgAccuracy >= 0.7) totalAccuracyScore = 1.5;
                else totalAccuracyScore = 1.0;
            }
            else if (avgAccuracy >= 0.5)
            {
                totalAccuracyScore = 0.5;
            }
            else
            {
                totalAccuracyScore = 0;
            }

            // The crash part is the plain mean of the stored CrashScore values, not banded again.
            double navErrorScore = outputs.Average((x) => x.CrashScore);
            return participationScore + navErrorScore + totalAccuracyScore;
        }
    }
}
