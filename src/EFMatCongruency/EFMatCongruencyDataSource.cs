/*
 * Holds the stimulus sets from a data source config and looks them up by key. Configure must run
 * first: it stores the config, copies its stimulus set list, and only then calls CreateDataSets,
 * so an override of that hook can already read StimulusSets.
 */
using System.Collections.Generic;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyDataSource : ITaskDataSource
    {
        protected EFMatCongruencyDataSourceConfig Config { get; set; }
        public List<EFMatCongruencyStimulusSet> StimulusSets { get; set; }

        public virtual void Configure(ITaskDataSourceConfig config)
        {
            // A config object of another type makes Config null, and reading stimulusSets on the
            // next line then throws.
            Config = config as EFMatCongruencyDataSourceConfig;
            StimulusSets = Config.stimulusSets;
            CreateDataSets();
        }

        protected virtual void CreateDataSets()
        {
        }

        public virtual EFMatCongruencyDataset DatasetWithKey(string key)
        {
            return null;
        }

        public virtual EFMatCongruencyStimulusSet StimulusSetWithKey(string key)
        {
            // Linear search that returns the first set whose key matches, or null when none
            // matches or the list itself is null.
            return StimulusSets?.Find(set => set.key == key);
        }
    }
}
