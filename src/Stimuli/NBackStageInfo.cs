/*
 * Describes the settings and results of an nBack task stage for the battery editor. The
 * class-level display attributes declare each editable field with its label and starting value,
 * and each property marked DisplayInputField with the same name holds that field's value.
 * NotifyStats fills the seven result counts together, and each count is paired with a key string
 * bound through DisplayOutputFieldKey to the matching output entry. GetStimSet supplies the
 * stimulus-set dropdown, and the stage label serves as both display text and display name.
 */
using System;
using System.Collections.Generic;

using RALNOFEN.Study;
using RALNOFEN.Parameters;
using HmsPickerBuilder = RALNOFEN.UI.Pickers.HmsPickerBuilder;
using System.Xml.Serialization;
using RALNOFEN.Trials;
using UnityEngine;

namespace Stimuli
{
    // The first string of each display attribute is the name the properties below use to bind to
    // it, so both sides must use the same spelling. BlockProgressCutoff is the only entry here
    // with a declared range, 1 to 5.
    [PropertyChoiceTitle("nBack Task", "nBackTask")]
    [PropertyChoiceInfo("The nBack Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "nBack Task")]
    [ BoolDisplay("ShowScore", "Show Score", initialValue: true) ]
    [ BoolDisplay("EnableSlowMode", "Enable Slow Mode", initialValue: false) ]
    [IntFieldDisplay("ProgressCutoff", "Progress Cutoff", initialValue: 3)] 
    [IntFieldDisplay("BlockProgressCutoff", "Block Progression Cutoff", initialValue: 3, minValue: 1, maxValue: 5)]
    [IntFieldDisplay("ThresholdToAdvance", "Threshold to Advance", initialValue: 3)] 
    [IntFieldDisplay("MinNLevel", "Min N Level", initialValue: 1)] 
    [IntFieldDisplay("MaxNLevel", "Max N Level", initialValue: 20)]
    [IntFieldDisplay("TrialPerLevelAmount", "Trial Per Level Amount", initialValue: 30)]
    [IntFieldDisplay("PracticeTrialBatchSize", "Practice Trial Batch Size", initialValue: 10)]
    [DoubleFieldDisplay("AudioSoundLevel", "Audio Sound Level", initialValue: 80, valueDesignation: "DB")]
    [StringFieldDisplay("BlockNumber", "Block Number Output")]
    [StringFieldDisplay("EndingLevel", "Ending Level Output")]
    [StringFieldDisplay("HighestNLevel", "Highest N Level Output")]
    [StringFieldDisplay("Trials", "Trials Output")]
    [StringFieldDisplay("NBackHits", "N Back Hits Output")]
    [StringFieldDisplay("NBackMisses", "N Back Misses Output")]
    [StringFieldDisplay("NBackFalseAlarms", "N Back False Alarms Output")]
    [EnumDropdownDisplay("StimSet", "Stim Set", default, "GetStimSet")]
    public class NBackStageInfo : GeneralBatteryStageInfo
    {
        // Holds the NearTransferSet chosen from the dropdown whose options GetStimSet builds.
        [ DisplayInputField("StimSet") ]
        public NearTransferSet StimSet { get; set; }

		[ DisplayInputField("ShowScore") ]
		public bool ShowScore { get; set; } = false;

        [DisplayInputField("EnableSlowMode")]
        public bool EnableSlowMode { get; set; } = false;

        [ DisplayInputField("ThresholdToAdvance") ]
        public int ThresholdToAdvance { get; set; } = 0;

        [ DisplayInputField("ProgressCutoff") ]
        public int ProgressCutoff { get; set; } = 0;    

        [ DisplayInputField("BlockProgressCutoff") ]
        public int BlockProgressCutoff { get; set; } = 0;  

        [ DisplayInputField("MinNLevel") ]
        public int MinNLevel { get; set; } = 0;

        [ DisplayInputField("MaxNLevel") ]
        public int MaxNLevel { get; set; } = 0;

        [ DisplayInputField("TrialPerLevelAmount") ]
        public int TrialPerLevelAmount { get; set; } = 0;

        [ DisplayInputField("PracticeTrialBatchSize") ]
        public int PracticeTrialBatchSize { get; set; } = 0;
        
        // The editor shows this value with the designation "DB" and starts it at 80.
        [ DisplayInputField("AudioSoundLevel") ]
        public double AudioSoundLevel { get; set; } = 0;

        #region Output stuff

        // Each int in this section holds a result written by NotifyStats, and the string after it
        // is the key bound to the same output name.
        [ RALNOFEN.Parameters.OutputField("BlockNumber") ]
        public int BlockNumber { get; set; }
        [ DisplayOutputFieldKey("BlockNumber") ]
		public string BlockNumberKey { get; set; }

		[ RALNOFEN.Parameters.OutputField("EndingLevel") ]
		public int EndingLevel { get; set; }
		[ DisplayOutputFieldKey("EndingLevel") ]
		public string EndingLevelKey { get; set; }

		[ RALNOFEN.Parameters.OutputField("HighestNLevel") ]
		public int HighestNLevel { get; set; }
		[ DisplayOutputFieldKey("HighestNLevel") ]
		public string HighestNLevelKey { get; set; }

		[ RALNOFEN.Parameters.OutputField("Trials") ]
		public int Trials { get; set; }
		[ DisplayOutputFieldKey("Trials") ]
		public string TrialsKey { get; set; }

		[ RALNOFEN.Parameters.OutputField("NBackHits") ]
		public int NBackHits { get; set; }
		[ DisplayOutputFieldKey("NBackHits") ]
		public string NBackHitsKey { get; set; }

		[ RALNOFEN.Parameters.OutputField("NBackMisses") ]
		public int NBackMisses { get; set; }
		[ DisplayOutputFieldKey("NBackMisses") ]
		public string NBackMissesKey { get; set; }

        [ RALNOFEN.Parameters.OutputField("NBackFalseAlarms") ]
        public int NBackFalseAlarms { get; set; }
        [ DisplayOutputFieldKey("NBackFalseAlarms") ]
        public string NBackFalseAlarmsKey { get; set; }

		#endregion Output stuff

		// Both display properties return StageLabel, so the editor shows the user's label, e.g.
		// "nBack Task" by default.
		public override string DisplayText => StageLabel;

		public override string DisplayName => StageLabel;

		// Adds no checks of its own, so validity is whatever the base stage decides.
		public override bool CurrentValuesValid() 
		{
		    return base.CurrentValuesValid();
        }

		// Left empty, so this stage adds nothing to the rectifier's unsatisfied list or type
		// mapping.
		public override void UpdateStateVarRectifier( InputRectificationContainer rectifier )
		{
		}

		public override string DisplayStageTypeText => "nBack Task";

        // Builds the stimulus-set dropdown with five sets, two of them audio. Each entry pairs an
        // enum value cast to int with its shown label.
        public static List<ValueNamePair> GetStimSet() {
            
            return new List<ValueNamePair>() {
                new ValueNamePair((int)NearTransferSet.Animals, "Animals"),
                new ValueNamePair((int)NearTransferSet.Fruits_and_Veggies, "Fruits and Veggies"),
                new ValueNamePair((int)NearTransferSet.Vehicles, "Vehicles"),
                new ValueNamePair((int)NearTransferSet.AudioTones, "Audio Tones"),
                new ValueNamePair((int)NearTransferSet.AudioLetters, "Audio Letters"),
            };

        }

        // Registers the LetterNumber module type for this stage.
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.LetterNumber);
        }

        // Copies all seven results at once. The arguments map in order onto BlockNumber,
        // EndingLevel, HighestNLevel, Trials, NBackHits, NBackMisses and NBackFalseAlarms, and the
        // key strings are left untouched.
        public void NotifyStats(int blockNumber, int endingLevel, int highestLevel, int trials, int hits, int misses, int falseAlarms)
        {
            BlockNumber = blockNumber;
            EndingLevel = endingLevel;
            HighestNLevel = highestLevel;
            Trials = trials;
            NBackHits = hits;
            NBackMisses = misses;
            NBackFalseAlarms = falseAlarms;
        }
    }
}
