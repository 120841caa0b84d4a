/*
 * Settings for the rule-switch task, layered on the congruency task config. The task reads
 * stimType to pick its logging path, reads the dataset's pre-task time, and reads the timing,
 * layout and stimulus set.
 */
using CognitiveTask;
using UnityEngine;
using TaskPattern;
using Persistence;
using UI;
using CoreDataCapture;
using CoreSequence;
using SequenceGeneratorAlgorithm;
using RawInput;
using TelepathyCore;
using EFMatCongruency;
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTaskConfig : EFMatCongruencyTaskConfig, ITaskTimingConfigSource
    {
        /// <summary>
        /// Six stimulus families (colour, shape, mixed, letter, number and letter-number), each
        /// with practice, practice-with-remedial and assessment, plus None and MAX at the ends.
        /// </summary>
        public enum TaskOnlyType
        {
            None,
            ColorPractice,
            ColorPracticeAndRemedial,
            ColorAssessment,
            ShapePractice,
            ShapePracticeAndRemedial,
            ShapeAssessment,
            MixedPractice,
            MixedPracticeAndRemedial,
            MixedAssessment,
            LetterPractice,
            LetterPracticeAndRemedial,
            LetterAssessment,
            NumberPractice,
            NumberPracticeAndRemedial,
            NumberAssessment,
            LetterNumberPractice,
            LetterNumberPracticeAndRemedial,
            LetterNumberAssessment,
            MAX
        }

        /// <summary>
        /// Compared with LetterNumbers to choose the logging and accumulation paths. It must match
        /// the configurator type the task actually receives.
        /// </summary>
        public EFMatCongruencyDatasetItem.StimType stimType;
        public bool enableNewTutorial;
        public bool enableColorTutorial = true;
        public bool enableColorPractice = true;
        public bool enableColorRemedial = true;
        public bool enableColorAssessment = true;
        public bool enableShapeTutorial = true;
        public bool enableShapePractice = true;
        public bool enableShapeRemedial = true;
        public bool enableShapeAssessment = true;
        public TaskOnlyType taskOnlyType;
        public int mixedAssessmentSets;
        public int colorAssessmentSets;
        public int shapeAssessmentSets;
        public bool usingRemedial = true;
        public ISequenceGeneratorAlgorithm sequenceGenerator;
        public int singlePracticeErrorsForRemedial;
        public int mixedPracticeErrorsForRemedial;
        public int maxRepeatExactType;
        public int maxRepeatSwitch;
        public int maxRepeatCongruent;
        public int maxRepeatIncongruent;
        public int maxRepeatCongruentSwitch;
        public int maxRepeatIncongruentSwitch;
        public int letterNumberAssessmentSets;

        /// <summary>
        /// The task casts this with `as` to EFMatRuleSwitchTimingConfig and writes preTaskTime into
        /// it, so any other timing type leads to NullReferenceException.
        /// </summary>
        public ITaskTimingConfig TimingConfig { get; set; }
    }
}
