/*
 * Configures items from a dataset config. Configure casts the config, calls CreateConfigs and
 * returns itself so calls can be chained. Before each trial the task sets trialIndex and then
 * calls UpdateConfiguration. Trial returns the stored _trial, which stays null until something
 * assigns it.
 */
using RALNOFEN.Scripting;
using TaskPattern;
using UnityEngine;
using EFMat;

namespace EFMatCongruency
{
    public class EFMatCongruencyItemConfigurator : ITaskItemConfigurator
    {
        protected EFMatCongruencyDatasetItem _trial;

        public EFMatCongruencyItemConfiguratorConfig Config;

        public int trialIndex;

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            Config = config as EFMatCongruencyItemConfiguratorConfig;
            CreateConfigs();
            return this;
        }

        protected virtual void CreateConfigs()
        {
        }

        public virtual void UpdateConfiguration()
        {
        }

        public EFMatCongruencyDatasetItem Trial()
        {
            return _trial;
        }
    }
}
