/*
 * Holds one item per sentence of a stimulus set and hands the items out by sequence index,
 * creating a fresh evaluator for each item handed out.
 */
using System.Collections.Generic;
using Algorithm;
using RALNOFEN.Collections;
using RALNOFEN.Mathematics;
using UnityEngine;

namespace MNRead
{
	public class MNReadDataset
	{
		protected readonly MNReadDatasetConfig _config;
		
		public MNReadTrialEvaluator Evaluator { get; private set; }

		protected List<MNReadDatasetItem> _items = new List<MNReadDatasetItem>();

		public MNReadDataset(MNReadDatasetConfig config)
		{
			_config = config;
		}
		
		public MNReadDatasetItem NextTrial(
			bool previousTrialCorrect, int sequenceIndex)
		{
			// An out-of-range index returns null and leaves Evaluator as it was;
			// previousTrialCorrect does not affect which item is chosen.
			if (sequenceIndex < 0 || sequenceIndex >= _items.Count)
				return null;
			
			var trialItem = _items[sequenceIndex];
			Evaluator = new MNReadTrialEvaluator(trialItem);
			return trialItem;
		}

		public MNReadDataset CreateDataset(MNReadStimulusSet stimulusSet)
		{
			// Earlier items are cleared first. A null set logs an error and leaves the dataset
			// empty, and the dataset returns itself either way so calls can be chained.
			_items = new List<MNReadDatasetItem>();

			if (stimulusSet == null)
			{
				Debug.LogError("NO STIMULUS SET");
				return this;
			}
			
			foreach (var sentence in stimulusSet.sentences)
			{
				_items.Add(new MNReadDatasetItem(sentence));
			}

			return this;
		}
		

		
	}
}
