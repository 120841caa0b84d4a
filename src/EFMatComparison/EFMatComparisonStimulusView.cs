/*
 * Shows its container and can run a callback after a delay. The timer coroutine runs on the
 * elements' MonoBehaviour, and only one runs at a time because starting a timer or dismissing the
 * view stops all coroutines there first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TaskPattern;

namespace EFMatComparison
{
	public class EFMatComparisonStimulusView : GeneralTaskView
	{
		private bool _usingJitter;
		private float _cueTime = 1.0f;
		private IEnumerator _timer;
		private EFMatComparisonStimulusViewElements _elements { get { return Elements as EFMatComparisonStimulusViewElements; } }
		private EFMatComparisonStimulusViewConfig _config { get { return Config as EFMatComparisonStimulusViewConfig; } }

		protected override void PreparePresent()
		{
		}

		protected override bool DoPresent()
		{
			_elements.container.gameObject.SetActive(true);
			return false;
		}

		protected override bool DoDismiss()
		{
			_elements.StopAllCoroutines();
			return false;
		}

		public void RunFunctionAfterTime(float timeInSeconds, System.Action callback)
		{
			_elements.StopAllCoroutines();
			_elements.StartCoroutine(TimedCoroutine(timeInSeconds, callback));
		}

		public IEnumerator TimedCoroutine(float timeInSeconds, System.Action callback)
		{
			var endTime = Time.time + timeInSeconds;

			// The do-while yields at least one frame, so a zero or negative delay still fires on
			// the next frame; Time.time is scaled game time, so timeScale affects the wait.
			do
			{
				yield return null;
			}
			while (Time.time < endTime);

			callback();
		}
	}
}
