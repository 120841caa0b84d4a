/*
 * Holds the one stimulus item, stimA, that the stimulus view shows and hides.
 */
using JALVOTIA.Core;
namespace VelveTor
{
    public class VelveTorStimulusViewElements : CoreStimulusViewElements
    {
        public VelveTorStimulusItemViewElements stimA;
    }
}
