/*
 * Holds twelve configured strings for practice, remedial, single, mixed and letter sequences, each
 * set through a DisplayInputField property. Initialize splits each string on single spaces into
 * the matching public list field. Until Initialize runs, those list fields hold whatever was
 * assigned to them, which is null by default.
 */
using RALNOFEN.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;

namespace SequenceGeneratorAlgorithm
{
    [PropertyChoiceTitle("Fixed Sequences")]
    public class EFMatCancellationFixedSequencesGenerator : SequenceGeneratorAlgorithmBase
    {
        /// <summary>
        /// Token lists that Initialize fills from the string property of the same name. Each
        /// element is one space-separated token, kept as a string and not parsed any further.
        /// </summary>
        public List<string> trialSequencesPractice;
        public List<string> trialSequencesPracticeDogs;
        public List<string> trialSequencesPracticeCats;

        public List<string> trialSequencesRemedial;
        public List<string> trialSequencesRemedialDogs;
        public List<string> trialSequencesRemedialCats;

        public List<string> trialSequencesSingleDogs;
        public List<string> trialSequencesSingleCats;
        public List<string> trialSequencesMixed;
        
        public List<string> trialSequencesPracticeLetters;
        public List<string> trialSequencesRemedialLetters;
        public List<string> trialSequencesAssessmentLetters;
        
        /// <summary>
        /// Raw inputs shown as input fields. Each is expected to hold tokens separated by single
        /// spaces.
        /// </summary>
        [DisplayInputField("TrialSequencesPracticeDogs")]
        public string TrialSequencesPracticeDogs { get; set; }

        [DisplayInputField("TrialSequencesRemedialDogs")]
        public string TrialSequencesRemedialDogs { get; set; }

        [DisplayInputField("TrialSequencesPracticeCats")]
        public string TrialSequencesPracticeCats { get; set; }

        [DisplayInputField("TrialSequencesRemedialCats")]
        public string TrialSequencesRemedialCats { get; set; }
        
        [DisplayInputField("TrialSequencesPractice")]
        public string TrialSequencesPractice { get; set; }

        [DisplayInputField("TrialSequencesRemedial")]
        public string TrialSequencesRemedial { get; set; }
        
        [DisplayInputField("TrialSequencesSingleDogs")]
        public string TrialSequencesSingleDogs { get; set; }

        [DisplayInputField("TrialSequencesSingleCats")]
        public string TrialSequencesSingleCats { get; set; }
        
        [DisplayInputField("TrialSequencesMixed")]
        public string TrialSequencesMixed { get; set; }
        
        [DisplayInputField("TrialSequencesPracticeLetters")]
        public string TrialSequencesPracticeLetters { get; set; }
        
        [DisplayInputField("TrialSequencesRemedialLetters")]
        public string TrialSequencesRemedialLetters { get; set; }
        
        [DisplayInputField("TrialSequencesAssessmentLetters")]
        public string TrialSequencesAssessmentLetters { get; set; }


        /// <summary>
        /// Each split uses ?., so a null property leaves its list null instead of throwing.
        /// Splitting on one space character keeps empty entries: "A1 B2  C3", with two spaces
        /// before C3, gives ["A1", "B2", "", "C3"], and an empty string gives a list with one empty
        /// element.
        /// </summary>
        public override void Initialize()
        {
            trialSequencesPractice = TrialSequencesPractice?.Split(" ".ToCharArray()).ToList();
            
            trialSequencesPracticeDogs = TrialSequencesPracticeDogs?.Split(" ".ToCharArray()).ToList();
            trialSequencesPracticeCats = TrialSequencesPracticeCats?.Split(" ".ToCharArray()).ToList();

            trialSequencesRemedial = TrialSequencesRemedial?.Split(" ".ToCharArray()).ToList();
            
            trialSequencesRemedialDogs = TrialSequencesRemedialDogs?.Split(" ".ToCharArray()).ToList();
            trialSequencesRemedialCats = TrialSequencesRemedialCats?.Split(" ".ToCharArray()).ToList();
            
            trialSequencesSingleDogs = TrialSequencesSingleDogs?.Split(" ".ToCharArray()).ToList();
            trialSequencesSingleCats = TrialSequencesSingleCats?.Split(" ".ToCharArray()).ToList();

            trialSequencesMixed = TrialSequencesMixed?.Split(" ".ToCharArray()).ToList();
            
            // Letter sequences are split the same way as the others. Every list is reassigned on
            // each call, which replaces what an earlier call produced.
            trialSequencesPracticeLetters = TrialSequencesPracticeLetters?.Split(" ".ToCharArray()).ToList();
            trialSequencesRemedialLetters = TrialSequencesRemedialLetters?.Split(" ".ToCharArray()).ToList();
            
            trialSequencesAssessmentLetters = TrialSequencesAssessmentLetters?.Split(" ".ToCharArray()).ToList();
        }

        public override List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence()
        {
            return new List<EFMatCongruency.EFMatCongruencyDatasetItem>();
        }
    }
}
