/*
 * Turns a run's accuracy and average reaction time into two 0–4 scores, and their sum is
 * TotalScore. CalculateSessionScore then weights several run outputs, together with the share of
 * expected levels completed, into one 0–4 session score.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LightJson;
using TaskPattern;

namespace PolyRules
{
    // A container to hold task outputs.
    public class PolyRulesTaskOutput
        : ITaskOutput
    {
        public double Accuracy { get; private set; }
        public int ErrorCount { get; private set; }
        public int CorrectCount { get; private set; }
        public double AverageReactionTime { get; private set; }
        
        public double AccuracyScore { get; private set; }
        public double SpeedScore { get; private set; }
        
        public double TotalScore => SpeedScore + AccuracyScore;

        public PolyRulesTaskOutput(
            double alpha,
            double accuracy,
            int numCorrect,
            int numError,
            double averageReactionTime
        )
        {
            Accuracy = accuracy;
            CorrectCount = numCorrect;
            ErrorCount = numError;
            AverageReactionTime = averageReactionTime;
            AccuracyScore = CalculateAccuracyScore(alpha, accuracy);
            SpeedScore = CalculateSpeedScore(averageReactionTime);
        }

        private static double CalculateAccuracyScore(double alpha, double accuracy)
        {
            // Accuracy is raised to alpha and scaled by 4. For example, accuracy 0.9 with alpha 2
            // gives 4 × 0.81 = 3.24. The clamp keeps the result within 0–4.
            return Math.Clamp(4.0 * Math.Pow(accuracy, alpha), 0, 4);
        }

        private static double CalculateSpeedScore(double rt)
        {
            // The step thresholds are in the same unit as the average reaction time. For example,
            // 700 scores 3, 1000 scores 2, and 1300 or more scores 0.
            if (rt < 650.0) return 4;
            if (rt < 850.0) return 3;
            if (rt < 1050.0) return 2;
            if (rt < 1300.0) return 1;
            return 0;
        }

        public static double CalculateSessionScore(List<PolyRulesTaskOutput> outputs,
            int expectedNumLevelsCompleted)
        {
            // An empty outputs list makes Average throw. For example, 9 outputs against 10
            // expected gives 0.9, which scores 3.
            var levelsCompletedScore = CalculateLevelsCompletedScore((double) outputs.Count / expectedNumLevelsCompleted);

            // The weights 0.4, 0.2 and 0.4 sum to 1, so the session score stays within 0–4.
            return 0.4 * outputs.Average(x => x.AccuracyScore)
                   + 0.2 * outputs.Average(x => x.SpeedScore)
                   + 0.4 * levelsCompletedScore;
        }

        private static double CalculateLevelsCompletedScore(double percentageCompleted)
        {
            // The tiny offset lets a ratio that rounds just below a threshold in floating point
            // still reach it.
            double value = percentageCompleted + 0.00000001;
            
            if (value >= 0.8)
            {
                if (value >= 1.0) return 4;
                if (value >= 0.9) return 3;
                return 2;
            }
            if (value >= 0.7) return 1;
            return 0;
        }
    }
}
