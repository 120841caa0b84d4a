/*
 * Passes the dataset that the item configurator's Configure receives.
 */
using TaskPattern;

namespace EFMatCongruency
{
    public class EFMatCongruencyItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public EFMatCongruencyDataset dataset;
    }
}
