/*
 * Declares start and end settings in milliseconds, each with its own key string, together with a
 * random-source delegate assigned through IRandomizer.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;
using System;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Stream clip")]
    [PropertyChoiceInfo("Clip the stream between start and end")]
    [DoubleFieldDisplay("Start", "Start", 0, 0, 100000, "ms")]
    [DoubleFieldDisplay("End", "End", 1, 0, 100000, "ms")]
    public class StreamClipTransform: TransformBase, IRandomizer
    {
        #region Serialized Attributes
        /// <summary>
        /// Determines the starting point of the segment.
        /// </summary>
        [DisplayInputField("Start")]
        public double start { get; set; }
        /// <summary>
        /// Pairs with start through the shared "Start" display key, as endKey does with end.
        /// </summary>
        [DisplayInputFieldKey("Start")]
        public string startKey { get; set; }
        /// <summary>
        /// Determines the stopping point of the segment
        /// </summary>
        [DisplayInputField("End")]
        public double end { get; set; }
        [DisplayInputFieldKey("End")]
        public string endKey { get; set; }
        #endregion
       
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            return null;
        }
        #region IRandomizer
        /// <summary>
        /// The delegate is stored as given; reading Randomizer invokes it each time, so
        /// AssignRandomizer has to run before any read.
        /// </summary>
        private Func<System.Random> randomizerGetter;

        protected System.Random Randomizer => randomizerGetter();

        #endregion
        void IRandomizer.AssignRandomizer(Func<System.Random> randomizerGetter)
        {
            this.randomizerGetter = randomizerGetter;
        }
    }
}
