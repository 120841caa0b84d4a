/*
 * Plain data holder for field, stimulus and screen sizing settings. Each color is an array of
 * three integers, defaulting to 128s for the field and 255s for stimuli.
 */
using System;

namespace Ufov
{
    public class UfovSizingConfig
    {
        public Single circularFieldRadius;
        public int[] circularFieldColor = {128,128,128};
        public bool circleFitsScreenSize;
        public Single circleResizePadding;
        public int[] stimuliColor = {255,255,255};
        public Single targetSize;
        public Single distractorSize;
        public Single centralStimulusSize;
        public Single distractor1Eccentricity;
        public Single distractor2Eccentricity;
        public Single distractor3Eccentricity;
        public int[] backgroundColor =new int[3];
        public Single viewingDistance;
        public Single physicalWidth;
        public Single physicalHeight;
    }
}
