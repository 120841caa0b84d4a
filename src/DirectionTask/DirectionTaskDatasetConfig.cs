/*
 * Immutable pair of the binary-outcome algorithm and the stimulus direction, which the task list
 * builder passes into the data source configuration. Both are fixed by the constructor.
 */
using System;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Scripting;
using TaskPattern;
using Assert = RALNOFEN.Utility.Assert;
using Random = UnityEngine.Random;

namespace DirectionTask
{
    public class DirectionTaskDatasetConfig
    {
        public IBinaryOutcomeAlgorithm Algorithm { get; private set; }
        public IStimulusDirection StimulusDirection { get; private set; }

        public DirectionTaskDatasetConfig(IBinaryOutcomeAlgorithm Algorithm, IStimulusDirection StimulusDirection)
        {
            this.Algorithm = Algorithm;
            this.StimulusDirection = StimulusDirection;
        }
    }
}
