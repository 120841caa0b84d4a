/*
 * Trial settings for the stimulus view; the target presenter takes cue and gap times from
 * timingConfig and slide durations from the fields here.
 */
using System.Collections.Generic;
using TaskPattern;

namespace EFMatCorsi
{
	public class EFMatCorsiStimulusViewConfig : ITaskViewConfig
	{
		public EFMatCorsiTimingConfig timingConfig;
		public EFMatCorsiStimulusSet stimulusSet;
        public List<EFMatCorsiItemConfig> itemConfigs;
		public float cueTime;
		public float betweenCueTime;
		public float slideUpDuration;
		public float slideDownDuration;
		public bool flipStimHorizontal;
		public bool flipStimVertical;
	}
}
