/*
 * Per-dataset settings passed through SetDatasetConfig: the sequence generator, the letter-number
 * switch and sequence length, and the JSON data accessor. It derives from EFMatRuleSwitchDataset,
 * so it also carries that class's members; the repeat limits default to 4.
 */
using SequenceGeneratorAlgorithm;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchDatasetConfig : EFMatRuleSwitchDataset {
        public ISequenceGeneratorAlgorithm SequenceGenerator;
        public bool UsingLetterNumber { get; set; } = false;
        public int letterNumberAssessmentSets { get; set; }
        public IEFMatRuleSwitchDataAccessor DataAccessor { get; set; }
        public int MaxRepeatExactType { get; set; } = 4;
        public int MaxRepeatSwitch { get; set; } = 4;
        public int MaxRepeatCongruent { get; set; } = 4;
        public int MaxRepeatIncongruent { get; set; } = 4;
        public int MaxRepeatCongruentSwitch { get; set; } = 4;
        public int MaxRepeatIncongruentSwitch { get; set; } = 4;
    }
}
