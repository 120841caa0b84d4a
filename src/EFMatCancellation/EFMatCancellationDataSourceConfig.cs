/*
 * Holds the settings that a task data source reads to build trials: the task-only, tutorial and
 * stimulus-set choices, the stimulus sets, the random target and random distribution flags, trial
 * counts and sets per block, and a sequence-generation algorithm. Each stimulus kind has its own
 * enable flag for the practice, remedial and assessment phases.
 */
using System.Collections.Generic;
using TaskPattern;
using SequenceGeneratorAlgorithm;

namespace EFMatCancellation
{
    public class EFMatCancellationDataSourceConfig : ITaskDataSourceConfig
    {
        public EFMatCancellationTaskConfig.TaskOnlyType taskOnlyType;
        public EFMatCancellationTaskConfig.TutorialType tutorialType;
        public EFMatCancellationTaskConfig.StimSetType stimSetType;
        public List<EFMatCancellationStimulusSet> stimulusSets;
        public bool usingRandomTargets;
        public bool usingRandomDistribution;
        public int numSingleAssessmentTrials;
        public int numMixedAssessmentTrials;
        public int numPracticeTrials;
        public int numOfSetsPerBlock;
        public ISequenceGeneratorAlgorithm algorithm { get; set; }
        /// <summary>
        /// Every enable flag starts true, so a config that never sets them has all of them on.
        /// </summary>
        public bool enableFirstPracticeTrial = true;
        public bool enableDogPractice = true;
        public bool enableDogRemedial = true;
        public bool enableDogAssessment = true;
        public bool enableCatPractice = true;
        public bool enableCatRemedial = true;
        public bool enableCatAssessment = true;
        public bool enableMixedPractice = true;
        public bool enableMixedRemedial = true;
        public bool enableMixedAssessment = true;
    }
}
