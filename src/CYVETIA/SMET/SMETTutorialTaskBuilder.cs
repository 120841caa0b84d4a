/*
 * Replaces only the trial sequence controller, giving the tutorial variant the SMET stage context
 * id; everything else is inherited.
 */
using Stimuli;
using CoreSequence;
using LitJson;
using TaskPattern;
using TrialSequenceCore;
using UnityEngine;

namespace CYVETIA.SMET {
	public class SMETTutorialTaskBuilder: SMETTaskBuilder {
		protected override GeneralTrialSequenceController UseTrialSequenceController() {
			return new SMETTutorialTrialSequenceController(GlobalServiceProvider.GetContextId<SMETTaskStageInfo>());
		}
	}
}
