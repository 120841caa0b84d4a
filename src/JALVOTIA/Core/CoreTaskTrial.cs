/*
 * Runs a trial sequence by presenting its stimulus, with the base class's PresentStimulusDone as
 * the callback.
 */
using System;
using UnityEngine;
using TaskPattern;
using CoreTP;

namespace JALVOTIA.Core {
	public class CoreTaskTrial : GeneralTaskTrial, ICoreTrialElementsRunner {
		
		public void RunSequence(Action<ITaskTrial, ITaskTrialOutput> trialDone) {
			Debug.Log(string.Format("[CoreTaskTrial] RunSequence: Stimulus: {0}\n", Stimulus));
			Stimulus.Present(PresentStimulusDone);
		}
	}
}
