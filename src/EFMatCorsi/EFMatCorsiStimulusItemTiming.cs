/*
 * Timing for one block highlight, with every value in seconds.
 */
namespace EFMatCorsi
{
    public class EFMatCorsiStimulusItemTiming
    {
        public float cueTime;
		public float betweenCueTime;
		public float slideUpDuration;
		public float slideDownDuration;
    }
}
