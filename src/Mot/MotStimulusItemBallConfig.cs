using Algorithm.RandomDeviationAlgorithm;
using TaskPattern;

namespace Mot
{
    public class MotStimulusItemBallConfig : ITaskViewConfig
    {
        /// <summary>
        /// Selects the random deviation algorithm to be used (must provide one)
        /// </summary>
        public IRandomDeviationAlgorithm RandomDeviationAlgorithm { get; set; }

        /// <summary>
        /// Arena units per second. While the ball moves, its speed is held at this value.
        /// </summary>
        public float moveSpeed = 1f;
        
        /// <summary>
        /// Width and height of the ball image.
        /// </summary>
        public float visualDotSize;
    }
}
