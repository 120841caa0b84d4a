using System;
using System.Collections.Generic;
using System.Linq;

namespace NewDmccStroop
{
    /// <summary>
    /// The trials of one block, handed out in order by NextTrial, and their evaluator.
    /// </summary>
    public class DmccStroopDataset
    {
        private DmccStroopTrialEvaluator _evaluator;
        private int _nextIndex;

        public List<DmccStroopDatasetItem> Trials { get; protected set; }
        public DmccStroopTrialEvaluator Evaluator => _evaluator;

        /// <summary>
        /// A non-empty fixedTrials picks trials by index (for example "2,0,2"; indices out of range
        /// are skipped); otherwise all of the loader's trials are used in file order. A count of
        /// zero or more keeps only that many.
        /// </summary>
        public DmccStroopDataset CreateTrials(string fixedTrials, IDmccStroopDatasetConfigLoader loader, int count = -1)
        {
            Trials = new List<DmccStroopDatasetItem>();
            _nextIndex = 0;
            if (loader?.Items == null) return this;

            if (string.IsNullOrEmpty(fixedTrials))
            {
                Trials.AddRange(loader.Items);
            }
            else
            {
                string[] indices = new string(fixedTrials.Where(c => !char.IsWhiteSpace(c)).ToArray()).Split(',');
                foreach (string s in indices)
                {
                    if (int.TryParse(s, out int index) && index >= 0 && index < loader.Items.Count)
                    {
                        Trials.Add(loader.Items[index]);
                    }
                }
            }

            if (count >= 0 && Trials.Count > count)
            {
                Trials = Trials.Take(count).ToList();
            }
            return this;
        }

        public DmccStroopDataset CreateEvaluator()
        {
            _evaluator = new DmccStroopTrialEvaluator();
            return this;
        }

        /// <summary>
        /// The next trial, or null once every trial has been handed out.
        /// </summary>
        public DmccStroopDatasetItem NextTrial()
        {
            if (Trials == null || _nextIndex >= Trials.Count) return null;
            return Trials[_nextIndex++];
        }
    }

    public class DmccStroopTrialEvaluator : TaskPattern.ITrialEvaluator
    {
        /// <summary>
        /// Correct when the chosen button's colour is the trial's correct colour.
        /// </summary>
        public bool Evaluate(DmccStroopDatasetItem trialConfig, DmccStroopResponseView responseView, int selectedValue)
        {
            string chosen = responseView.GetResponseColorString(selectedValue);
            return chosen != null && string.Equals(chosen, trialConfig.correctColor, StringComparison.OrdinalIgnoreCase);
        }
    }
}
