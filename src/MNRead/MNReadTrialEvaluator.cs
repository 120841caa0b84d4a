/*
 * Evaluator bound to one dataset item; the constructor rejects a null item with
 * ArgumentNullException.
 */
using System;
using RALNOFEN.Utility;
using RALNOFEN.Utility.JSON;
using Cloud.Util;
using LightJson;
using UnityEngine;
using Random = RALNOFEN.Mathematics.Random;

namespace MNRead
{
	public class MNReadTrialEvaluator :  TaskPattern.ITrialEvaluator
	{
		private MNReadDatasetItem _trialItem;

		public MNReadTrialEvaluator(MNReadDatasetItem trialItem)
		{
			// MNReadDataset.NextTrial constructs this only for an in-range item, so the check is
			// not reached from there.
			if (trialItem == null)
				throw new ArgumentNullException(nameof(trialItem));
			
			_trialItem = trialItem;
		}
		
		
		
		public void Evaluate(int responseInt)
		{

		}

	}
}
