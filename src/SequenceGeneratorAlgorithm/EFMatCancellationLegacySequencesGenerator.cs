/*
 * Copies the trial count and, when Initialize runs, turns a target string separated by commas and
 * spaces into a list of integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;
using Random = System.Random;

namespace SequenceGeneratorAlgorithm {
    [PropertyChoiceTitle("Legacy Sequences")]
    public class EFMatCancellationLegacySequencesGenerator : SequenceGeneratorAlgorithmBase
    {
        public int numTrials;
        public List<int> numTargets;
        
        [DisplayInputField("NumberOfTrials")]
        public int NumTrials { get; set; }
        
        [DisplayInputField("NumberOfTargets")]
        public string NumTargets { get; set; }


        public override void Initialize()
        {
            numTrials = NumTrials;
            // The separator is the two-character string ", ", so "3, 5, 7" gives [3, 5, 7]. "3,5"
            // stays one token, and int.Parse then throws a FormatException. A null NumTargets
            // leaves numTargets null.
            numTargets = NumTargets?.Split(", ").Select(int.Parse).ToList();
        }

        public override List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence()
        {
            return new List<EFMatCongruency.EFMatCongruencyDatasetItem>();
        }
    }
}
