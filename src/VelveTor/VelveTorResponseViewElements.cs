/*
 * Scene references for the two response options. The view maps itemA to 1 and itemB to 2.
 */
using JALVOTIA.Core;
namespace VelveTor
{
    public class VelveTorResponseViewElements : CoreResponseViewElements
    {
        public VelveTorResponseItemViewElements itemA;
        public VelveTorResponseItemViewElements itemB;
    }
}
