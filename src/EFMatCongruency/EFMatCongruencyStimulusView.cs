/*
 * Stimulus view that shows its container when presented and stops coroutines on its elements
 * component when dismissed. It can also run a callback after a delay. Its config and elements are
 * reached through casts, which give null for any other type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RALNOFEN.Utility;
using Cysharp.Threading.Tasks;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyStimulusView : GeneralTaskView
	{
        private bool _usingJitter;
	    private float _cueTime = 1f;

	    private IEnumerator _timer;

        private EFMatCongruencyStimulusViewElements _elements => Elements as EFMatCongruencyStimulusViewElements;
        private EFMatCongruencyStimulusViewConfig _config => Config as EFMatCongruencyStimulusViewConfig;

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
            // Only coroutines that were started on the elements MonoBehaviour are stopped here.
            _elements.StopAllCoroutines();
            return false;
        }

        public async UniTask RunFunctionAfterTime(float timeInSeconds, Action callback)
        {
            // Seconds are converted to rounded milliseconds, so 0.5 s gives 500 ms; callback must
            // be non-null by the time the delay ends.
            await UniTask.Delay(Mathf.RoundToInt(timeInSeconds * 1000));
            callback.Invoke();
        }
    }
}
