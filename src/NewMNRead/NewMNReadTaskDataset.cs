/*
 * Supplies an endless run of reading trials, each pairing a sentence with a font size that shrinks
 * from trial to trial. CreateTrials initializes the item selector from the task config, sets the
 * starting size and generates the first trial. NextTrial then advances an index and generates more
 * trials on demand, so trials are never exhausted. Each NextTrial also replaces the current
 * evaluator with one for the new trial.
 */
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;
using System.Timers;
using Algorithm.ItemSelector;

namespace NewMNRead {
public class NewMNReadTaskDataset : TaskPattern.ITaskDataset {
	private readonly NewMNReadTaskDatasetConfig config;
	private NewMNReadTaskConfig taskConfig => config.TaskConfig;
	Algorithm.ItemSelector.IItemSelector itemSelector;
	public NewMNReadTaskDatasetItem Trial { get; protected set; }
	public NewMNReadTaskTrialEvaluator Evaluator { get; protected set; }
	List<NewMNReadTaskDatasetItem> trials = new List<NewMNReadTaskDatasetItem>();
	int _trialIndex = -1;

	// Font size, incorporating autoscaling through decrease percentages.
	private float fontSize;

	public NewMNReadTaskDataset(NewMNReadTaskDatasetConfig config) {
		this.config = config;
	}

	protected NewMNReadTaskTrialEvaluator CreateEvaluator(NewMNReadTaskDatasetItem trial) => new NewMNReadTaskTrialEvaluator(trial);

	public NewMNReadTaskDataset CreateTrials() {
		if (config.TrialStimulusConfigs == null) {
			Debug.LogError("Cannot create NewMNRead trials with no trial data");
			return this;
		}
		
		itemSelector = config.TaskConfig.ItemSelector;
		itemSelector.Initialize();

		fontSize = GetStartingFontSize();

		// Generate enough initial trials
		EnsureEnoughTrials(1);
		
		return this;
	}
	
	private void EnsureEnoughTrials(int count) {
		while (trials.Count < count) {
			GenerateTrial();
		}
	}
	
	private void GenerateTrial() {
		// Choose trial sentence based on selector
		var currentTrialIndex = itemSelector.GetNextItem();
		// An index past the end is clamped to the last sentence, e.g. 12 with 10 sentences becomes
		// 9.
		if (currentTrialIndex >= config.TrialStimulusConfigs.trialData.Count) {
			Debug.LogError(
				$"Item Selector returned index ({currentTrialIndex}) greater than number of options  ({config.TrialStimulusConfigs.trialData.Count})! Clamping it...");
			currentTrialIndex = config.TrialStimulusConfigs.trialData.Count - 1;
		}
		var currentTrialData = config.TrialStimulusConfigs.trialData[currentTrialIndex];

		// Calculate the font size for this trial
		if (trials.Count >= 1) {
			fontSize = CalculateNewFontSize();
		}

		// Create actual item from dataconfig and font size.
		trials.Add(new NewMNReadTaskDatasetItem {
			TrialSentence = currentTrialData.SentenceString,
			Font = currentTrialData.font,
			FontSize = fontSize
		});
	}

	public virtual NewMNReadTaskDatasetItem NextTrial(NewMNReadTaskTrialResult prevResult) {
		_trialIndex++;
		EnsureEnoughTrials(_trialIndex + 1);
		var trial = trials[_trialIndex];
		Trial = trial;
		Evaluator = CreateEvaluator(Trial);
		return Trial;
	}
	
	private float GetStartingFontSize() {
		if (config.StimulusDisplayOptions is NewMNReadFontDisplayOptions) {
			return (float)((NewMNReadFontDisplayOptions)config.StimulusDisplayOptions).StartingFontSize;
		}

		// Used when the display options are not the font-specific type.
		return 150;
	}

	private float CalculateNewFontSize() {
		// Example: starting at 150 with a 20 percent decrease gives 150, 120, 96, 76.8 and so on,
		// never below 5.
		return Mathf.Max(
			fontSize * (1 - (config.StimulusDisplayOptions as NewMNReadStimulusDisplayOptionsBase).PercentageDecrease / 100f),
			5);
	}
}
} // NewMNRead
