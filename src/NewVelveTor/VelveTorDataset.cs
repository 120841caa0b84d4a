/*
 * Holds one block's list of VelveTor trials and its evaluator, and hands trials out by index. The
 * trials come from a loader: either all of its items or only those picked by a comma-separated
 * index list.
 */
using System.Collections.Generic;
using System;
using System.Linq;

using Algorithm.ItemSelector;
using Algorithm.AlgorithmTimeConstraints;
using JALVOTIA;

namespace NewVelveTor
{
	public class VelveTorDataset : JalvotiaDataset
	{
		public List<VelveTorDatasetItem> Trials { get; protected set; }

		private VelveTorTrialEvaluator _evaluator;
		public VelveTorTrialEvaluator Evaluator { get { return this._evaluator; } }

		protected override IJalvotiaDatasetItem NextTrialWithIndex (int index)
		{
			// An index out of range gives null. For example, with 5 trials, index 5 returns null.
			if (index < 0 || index >= Trials.Count)
			{
				return null;
			}
			return Trials [index];
		}

		public VelveTorDataset CreateZeroTrials ()
		{
			Trials = new List<VelveTorDatasetItem> ();
			return this;
		}

		public VelveTorDataset CreateTrials(string fixedTrials, VelveTorDatasetConfigLoader loader = null)
		{
			// A null or empty list means every loaded item is used. With no loader, the dataset
			// stays empty.
			this._isUsingFixedTrials = fixedTrials != null && fixedTrials != "";
			this.Trials = new List<VelveTorDatasetItem>();
			if (loader == null) return this;

			if (this._isUsingFixedTrials)
			{
				return this.CreateFixedTrials(fixedTrials, loader);
			}
			else
			{
				this.Trials = loader.Items;
				return this;
			}
		}

		public VelveTorDataset CreateTrials (VelveTorDatasetConfigLoader loader = null)
		{
			Trials = new List<VelveTorDatasetItem> ();
			if (loader == null) return this;

			this.Trials = loader.Items;
			return this;
		}

		private VelveTorDataset CreateFixedTrials(string fixedTrials, VelveTorDatasetConfigLoader loader)
		{
			// Whitespace is stripped before splitting, so "3, 1,x,3" gives 3, 1, x and 3. The x
			// parses to Int32.MaxValue and is dropped by the range check, and 3 is added twice.
			string[] fixedTrialIdxs = new string(fixedTrials.Where(c => !char.IsWhiteSpace(c)).ToArray()).Split(",");

			for (int i = 0; i < fixedTrialIdxs.Length; i++)
			{
				int idx = this.StringToInt(fixedTrialIdxs[i]);
				if(idx >= 0 && idx < loader.Items.Count)
				{
					this.Trials.Add(loader.Items[idx]);
				}
			}

			return this;
		}

		private int StringToInt(string s)
		{
			int result = Int32.MaxValue;

			try
			{
				result = Int32.Parse(s);
			} catch(FormatException) {}

			return result;
		}

		public VelveTorDataset CreateEvaluator ()
		{
			this._evaluator = new VelveTorTrialEvaluator ();
			return this;
		}
	} 
}
