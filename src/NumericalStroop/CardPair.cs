/*
 * Immutable description of two side-by-side cards: the problem type and, for each side, the number
 * and the stimulus size.
 */
namespace NumericalStroop
{
    public struct CardPair
    {
        public NumericalStroopTask.ProblemType ProblemType { get; }
        public int LeftNum { get; }
        public int RightNum { get; }
        public NumericalStroopTask.StimulusSize LeftStimSize { get; }
        public NumericalStroopTask.StimulusSize RightStimSize { get; }

        /// <summary>
        /// All five values are set once, here; default(CardPair) instead holds zero for both
        /// numbers and the zero value of each enum.
        /// </summary>
        public CardPair(NumericalStroopTask.ProblemType problemType, int leftNum, int rightNum, NumericalStroopTask.StimulusSize leftStimSize, NumericalStroopTask.StimulusSize rightStimSize)
        {
            ProblemType = problemType;
            LeftNum = leftNum;
            RightNum = rightNum;
            LeftStimSize = leftStimSize;
            RightStimSize = rightStimSize;
        }
    }
}
