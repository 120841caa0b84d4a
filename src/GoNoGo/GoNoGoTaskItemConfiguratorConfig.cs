using GoNoGo;
using PolyRules;
using TaskPattern;

namespace GoNoGo
{
    /// <summary>
    /// Holds the dataset from which the item configurator draws every trial.
    /// </summary>
    public class GoNoGoTaskItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        /// <summary>
        /// The GoNoGo trial dataset.
        /// </summary>
        public GoNoGoTaskDataset Dataset { get; set; }
    }
}
