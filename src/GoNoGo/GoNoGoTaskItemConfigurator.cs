using GoNoGo;
using _Tasks._EFMat.Shared.Vams;
using TaskPattern;
using UnityEngine;
using _Tasks._EFMat.Shared.GTP;

namespace GoNoGo
{
    public class GoNoGoTaskItemConfigurator : ITaskItemConfigurator
    {
        /// <summary>
        /// Used to retrieve info about the item used for a single task trial.
        /// </summary>
        public GoNoGoTaskViewItemConfig ViewItemConfig { get; protected set; }

        /// <summary>
        /// The dataset item for the current trial.
        /// </summary>
        public GoNoGoTaskDatasetItem CurrentTrial { get; private set; }



        /// <summary>
        /// Configuration parameters for this and all dependent configurators.
        /// </summary>
        private GoNoGoTaskItemConfiguratorConfig Config { get; set; }



        /// <summary>
        /// Configure this item configurator using provided config for this configurator.
        /// If the provided configuration object does not correspond
        /// to the expected config type for this configurator, then throw an exception.
        /// </summary>
        public ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            var typedConfig = config.CastToConcreteType<GoNoGoTaskItemConfiguratorConfig>();
            Config = typedConfig;
            return this;
        }

        /// <summary>
        /// Update this configurator to prepare for the next trial.
        /// </summary>
        public void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
        {
            // This direct cast throws InvalidCastException for any other params type.
            var typedParams = (GoNoGoTaskItemConfiguratorParams)configuratorParams;

            // The dataset chooses the next trial from the previous trial's result. When it returns
            // null, ViewItemConfig keeps the previous trial's values.
            CurrentTrial = Config.Dataset.NextTrial(typedParams.TrialResult);
            if (CurrentTrial != null)
            {
                // Created once and then reused, so anything holding this reference sees each new
                // trial without being handed a new object.
                ViewItemConfig ??= new GoNoGoTaskViewItemConfig();
                ViewItemConfig.Trial = CurrentTrial;
                ViewItemConfig.CorrectProperties = CurrentTrial.CorrectProperties;
            }
        }
    }
}
