using System.Collections.Generic;
using System.Linq;
using Stimuli;

namespace NumericalStroop
{
    /// <summary>
    /// The trials of a numerical Stroop run: two quantities side by side, and the larger one is
    /// picked. In a congruent pair the larger quantity is also shown larger, in an incongruent
    /// pair smaller, and in a neutral pair both are shown at one size.
    /// </summary>
    public class NumericalStroopTask
    {
        public enum ProblemType
        {
            Congruent = 0,
            Incongruent,
            Neutral
        }

        public enum StimulusSize
        {
            Small = 0,
            Large
        }

        /// <summary>
        /// The largest quantity a card shows (a card holds nine images).
        /// </summary>
        public const int MaxNumber = 9;

        /// <summary>
        /// The stage's trials of each type, in random order; the larger quantity is on either side
        /// at random.
        /// </summary>
        public static List<CardPair> BuildTrials(NumericalStroopTaskStageInfo stageInfo, System.Random random)
        {
            var trials = new List<CardPair>();
            AddTrials(trials, ProblemType.Congruent, stageInfo.CongruentTrials, random);
            AddTrials(trials, ProblemType.Incongruent, stageInfo.IncongruentTrials, random);
            AddTrials(trials, ProblemType.Neutral, stageInfo.NeutralTrials, random);
            return trials.OrderBy(_ => random.Next()).ToList();
        }

        private static void AddTrials(List<CardPair> trials, ProblemType type, int count, System.Random random)
        {
            for (int i = 0; i < count; i++)
            {
                int smaller = random.Next(1, MaxNumber);
                int larger = random.Next(smaller + 1, MaxNumber + 1);
                StimulusSize largerSize, smallerSize;
                switch (type)
                {
                    case ProblemType.Congruent:
                        largerSize = StimulusSize.Large;
                        smallerSize = StimulusSize.Small;
                        break;
                    case ProblemType.Incongruent:
                        largerSize = StimulusSize.Small;
                        smallerSize = StimulusSize.Large;
                        break;
                    default:
                        largerSize = smallerSize = random.Next(2) == 0 ? StimulusSize.Small : StimulusSize.Large;
                        break;
                }

                trials.Add(random.Next(2) == 0
                    ? new CardPair(type, larger, smaller, largerSize, smallerSize)
                    : new CardPair(type, smaller, larger, smallerSize, largerSize));
            }
        }
    }
}
