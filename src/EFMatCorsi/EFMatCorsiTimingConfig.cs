/*
 * Timing values for the Corsi task, passed to its stimulus and response views through their
 * configs. itiDelay goes to UniTask.WaitForSeconds before each trial, so it is in seconds.
 */
using UnityEngine;
using Algorithm.AdaptiveDifficultyAlgorithm;
using TaskPattern;

namespace EFMatCorsi
{

	public class EFMatCorsiTimingConfig : GeneralTaskTimingConfig
	{
		public float waitAboveTime = 1;
		public float itiDelay = 1;
		public float selectionTime = 10;
		public float demoStartDelay = 1;
		public float betweenCueDelay = .5f;
		public float endDemoDelay = 1;
		public float stimDisplayTime = 1;
		public float feedbackDelay = 1.5f;
		public float feedbackDuration = 1.5f;
		public float defaultInstructionsTime = 5;
		public float longInstructionsBonusTime = 5;
		public float distractorTimeLimit = 5;
	}
}
