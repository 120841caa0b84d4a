/*
 * Builds the ordered list of trials for one task run from a config, steps through them one at a
 * time, and starts and exposes the asynchronous loading of the audio clips. CreateTrials must run
 * before NextTrial, because NextTrial reads the trial list that CreateTrials fills. StartLoading
 * must run before GetLoadedClips returns anything. Each trial that NextTrial selects gets a fresh
 * evaluator, built from that trial and the shared setup block. The button lookups read the same
 * definition set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Downloadable;
using CYVETIA.Core;
using TaskPattern;
using UnityEngine;

namespace CYVETIA.MART
{
    public class MARTTaskDataset : ITaskDataset
    {
        /// <summary>
        /// Read by every method after construction.
        /// </summary>
        private readonly MARTTaskDatasetConfig config;
        
        /// <summary>
        /// Set only when NextTrial lands on an index in range. When NextTrial returns null, it
        /// keeps the previous trial.
        /// </summary>
        public MARTTaskDatasetItem Trial { get; protected set; }
        /// <summary>
        /// Copied from the config by CreateTrials and handed to every evaluator that NextTrial
        /// creates.
        /// </summary>
        public CYVETIATrialDefinitionSetupBlock TrialsSetup { get; protected set; }
        
        public MARTTaskTrialEvaluator Evaluator { 
            get; 
            protected set; 
        }

        /// <summary>
        /// Null until StartLoading runs. Each call to StartLoading replaces it with a new task.
        /// </summary>
        public Task<List<AudioClip>> LoadingTask { get; private set; }

        private List<MARTTaskDatasetItem> trials;
        /// <summary>
        /// Starts at -1 so that the first NextTrial() call without an argument selects index 0.
        /// </summary>
        private int _trialIndex = -1;
        public MARTTaskDataset(MARTTaskDatasetConfig config)
        {
            this.config = config;
        }

        public MARTTaskDataset CreateTrials()
        {
            TrialsSetup = config.trialDefinitions.setup;
            trials  = new List<MARTTaskDatasetItem>();
            // With an explicit id list, trials follow that list's order. A repeated id yields
            // separate items that share one definition, and an unknown id throws.
            if (config.trials != null)
            {
                foreach (string trialId in config.trials)
                {
                    // When several definitions share an id, only the first one is used.
                    MARTTrialDefinition def = config.trialDefinitions.trials.FirstOrDefault(x => x.id == trialId);
                    if (def == null)
                    {
                        throw new Exception($"Cannot find trial with ID {trialId}");
                    }
                    MARTTaskDatasetItem item = new MARTTaskDatasetItem()
                    {
                        definition = def,
                    };
                    trials.Add(item);
                }
            }
            else
            {
                // With no id list, every definition is used, in stored order.
                for (int i = 0; i < config.trialDefinitions.trials.Count; i++)
                {
                    MARTTaskDatasetItem item = new MARTTaskDatasetItem()
                    {
                        definition = config.trialDefinitions.trials[i],
                    };
                    trials.Add(item);
                }
            }

            return this;
        }
        
        public MARTTaskDatasetItem NextTrial(int requestedTrialIndex = -1)
        {

            // Example: after creation, NextTrial() gives index 0. NextTrial(5) jumps to 5, and the
            // following NextTrial() gives 6. An index at or past Count returns null.
            if (requestedTrialIndex < 0)
            {
                _trialIndex++;
            }
            else
            {
                _trialIndex = requestedTrialIndex;
            }
            if (_trialIndex >= trials.Count)
            {
                return null;
            }

            Trial = trials[_trialIndex];
            Evaluator = new MARTTaskTrialEvaluator(Trial, TrialsSetup);
            return Trial;
        }
        
        public MARTTaskDataset StartLoading()
        {
            LoadingTask = config.tracksManifest.LoadTracksFromBundle(config.tracksAssetBundle);
            return this;
        }

        public List<AudioClip> GetLoadedClips()
        {
            // Does not block. It logs an error and returns null until the task has finished.
            if (LoadingTask == null || !LoadingTask.IsCompleted)
            {
                Debug.LogError("Clips accessed before loading was complete!");
                return null;
            }

            return LoadingTask.Result;
        }
        
        public List<CYVETIAAudioTracksManifestEntry> GetTrackInfos()
        {
            return config.tracksManifest.tracks;
        }

        /// <summary>
        /// Returns null when the setup has no button list or no id matches. Otherwise it returns
        /// the first match.
        /// </summary>
        public CyvetiaButtonDefinition GetButtonDefinition(string buttonId)
        {
            List<CyvetiaButtonDefinition> buttons = config.trialDefinitions.setup.buttons;
            if (buttons == null)
            {
                return null;
            }
            return buttons.FirstOrDefault(x => x.id == buttonId);
        }
        
        /// <summary>
        /// Walks every definition in the set, not only the trials CreateTrials selected. Response
        /// buttons with no matching definition are skipped, and the set removes repeats.
        /// </summary>
        public List<CyvetiaButtonDefinition> GetAllUsedButtons()
        {
            HashSet<CyvetiaButtonDefinition> allButtons = new HashSet<CyvetiaButtonDefinition>();
            foreach (MARTTrialDefinition trial in config.trialDefinitions.trials)
            {
                foreach (MARTTrialResponseDefinition response in trial.responses)
                {
                    CyvetiaButtonDefinition btn = GetButtonDefinition(response.button);
                    if (btn != null)
                    {
                        allButtons.Add(btn);
                    }
                }
            }

            return allButtons.ToList();
        }
    }

    public class MARTTaskDatasetConfig
    {
        public DownloadableAssetBundle tracksAssetBundle;
        public MARTTrialDefinitionSet trialDefinitions;

        public CYVETIAAudioTracksManifest tracksManifest;
        /// <summary>
        /// When null, CreateTrials takes every definition in the set.
        /// </summary>
        public List<string> trials;
    }
}
