/*
 * Holds one block of trials plus its evaluator, built through chained calls that each return this.
 * CreateTrials either picks loader items by a comma-separated index string or takes the loader's
 * whole list.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using LightJson;

namespace NewMuriMulti
{
    public class MuriMultiDataset
    {
        private MuriMultiTrialEvaluator _evaluator;
        public List<MuriMultiDatasetItem> Trials { get; protected set; }
        public MuriMultiTrialEvaluator Evaluator => _evaluator;

        public MuriMultiDataset CreateZeroTrials()
        {
            Trials = new List<MuriMultiDatasetItem>();
            return this;
        }

        /// <summary>
        /// A null loader leaves an empty list. With a null or empty index string, Trials becomes
        /// the loader's own list, not a copy, so every dataset built that way shares it.
        /// </summary>
        public MuriMultiDataset CreateTrials(string fixedTrials, MuriMultiDatasetConfigLoader loader = null)
        {
            Trials = new List<MuriMultiDatasetItem>();

            if (loader == null)
            {
                return this;
            }

            if (!String.IsNullOrEmpty(fixedTrials))
            {
                return CreateFixedTrials(fixedTrials, loader);
            }

            Trials = loader.Items;
            return this;
        }

        private MuriMultiDataset CreateFixedTrials(string fixedTrials, MuriMultiDatasetConfigLoader loader)
        {
            // Whitespace is stripped before splitting. With 5 items, " 2, 0,,x,9,2" yields items
            // 2, 0 and 2: the empty and x entries become Int32.MaxValue, 9 is out of range, and
            // duplicates are kept.
            string[] indices = new string(fixedTrials.Where(c => !char.IsWhiteSpace(c)).ToArray()).Split(",");
            for (int i = 0; i < indices.Length; i++)
            {
                int index = StringToInt(indices[i]);
                if (index >= 0 && index < loader.Items.Count)
                {
                    Trials.Add(loader.Items[index]);
                }
            }
            return this;
        }

        private int StringToInt(string s)
        {
            // Only FormatException is caught and mapped to Int32.MaxValue, which the caller's
            // range check rejects. A number beyond int range throws OverflowException to the
            // caller.
            int result = Int32.MaxValue;
            try
            {
                result = Int32.Parse(s);
            }
            catch (FormatException)
            {
                // to make warning disappear
            }
            return result;
        }

        public MuriMultiDataset CreateEvaluator()
        {
            _evaluator = new MuriMultiTrialEvaluator();
            return this;
        }
    }
}
