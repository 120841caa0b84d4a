/*
 * Holds the voice trial blocks and steps through them one response set at a time. CreateTrials
 * shuffles the blocks once. NextTrial keeps a block index and a set index between calls and builds
 * a fresh dataset item and evaluator for each step. The practice dataset subclass adds nothing to
 * this behaviour.
 */
using System;
using TaskPattern;
using UnityEngine;

namespace VoiceTask
{
    public class VoiceTaskPracticeDataset : VoiceTaskDataset
    {
        public VoiceTaskPracticeDataset(VoiceTaskDatasetConfig config) : base(config)
        {
        }
    
    }
    public class VoiceTaskDataset : ITaskDataset
    {
        public VoiceTaskDatasetItem Trial { get; protected set; }
        public VoiceTaskTrialEvaluator trialEvaluator { get; protected set; }
        private readonly VoiceTaskDatasetConfig config;
        private int currentTrial;
        private int currentResponseSet;

        public VoiceTaskDataset(VoiceTaskDatasetConfig config)
        {
            this.config = config;
        }

        public VoiceTaskDataset CreateTrials()
        {
            if (config.Trials == null)
            {
                Debug.LogError("Cannot create Voice trials with no trial data");
                return this;
            }

            TrialBlock[] list = config.Trials.trialBlock;
            if (list == null)
            {
                return this;
            }

            // Fisher–Yates shuffle: each slot swaps with a random slot from itself to the end,
            // since Random.Range with ints excludes its maximum, so every order is equally likely.
            for (int index = 0; index < list.Length; ++index)
            {
                TrialBlock trial = list[index];
                int index2 = UnityEngine.Random.Range(index, list.Length);
                list[index] = list[index2];
                list[index2] = trial;
            }
            
            config.Trials.trialBlock = list;
            return this;
        }

        protected VoiceTaskTrialEvaluator CreateTrialEvaluator(VoiceTaskDatasetItem trial)
        {
            return new VoiceTaskTrialEvaluator(trial);
        }

        // Get the next trial
        public virtual VoiceTaskDatasetItem NextTrial()
        {
            // If the algorithm is done or no blocks are loaded, the sequence ends at once with
            // null.
            if (config.Algorithm.IsDone() || config.Trials?.trialBlock == null )
            {
                return null;
            }

            if (Trial == null)
            {
                currentTrial = 0;
                currentResponseSet = 0;
            }
            else
            {
                currentResponseSet++;
                // Sets completed

                var currentTrialSet = config.Trials.trialBlock[currentTrial].GetTrialSet();
                if (currentTrialSet == null)
                {
                    return null;
                }

                // A block is left when its sets run out or when maxNumOfSet is reached; e.g. with
                // two blocks of three sets and a maximum of 2, the calls yield (0,0), (0,1),
                // (1,0), (1,1), then null.
                if (currentResponseSet >= currentTrialSet.Length || currentResponseSet >= config.maxNumOfSet.GetMax())
                {
                    currentResponseSet = 0;
                    currentTrial++;
                    // Trial completed
                    if (currentTrial >= config.Trials.trialBlock.Length)
                    {
                        return null;
                    }
                }
            }

            // The item and its evaluator are replaced together, so trialEvaluator always checks
            // the item returned here.
            Trial = new VoiceTaskDatasetItem(config.Trials.trialBlock[currentTrial], currentResponseSet, config.maxNumOfAnswer.GetMax());
            trialEvaluator = CreateTrialEvaluator(Trial);
            return Trial;
        }
    }
}
