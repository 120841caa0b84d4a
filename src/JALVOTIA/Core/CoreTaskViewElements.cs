/*
 * View elements grouping the stimulus and response elements, both serialized by Unity through
 * their backing fields.
 */
using UnityEngine;
using CoreTP;

namespace JALVOTIA.Core {
	public class CoreTaskViewElements : CoreViewElements {
		[field: SerializeField]
		public CoreStimulusViewElements StimulusViewElements { get; set; }
		[field: SerializeField]
		public CoreResponseViewElements ResponseViewElements { get; set; }
	}
}
