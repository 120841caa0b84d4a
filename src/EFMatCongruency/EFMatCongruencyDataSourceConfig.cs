/*
 * Carries the stimulus set list that the data source's Configure copies into its StimulusSets.
 */
using System.Collections.Generic;
using TaskPattern;
using EFMat;

namespace EFMatCongruency
{
	public class EFMatCongruencyDataSourceConfig : ITaskDataSourceConfig
	{
        public List<EFMatCongruencyStimulusSet> stimulusSets;
    }
}
