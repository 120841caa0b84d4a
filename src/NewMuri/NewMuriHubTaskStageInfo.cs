/*
 * Holds the hub stage's editable settings as plain properties. Each property's DisplayInputField
 * key matches the name of one class-level display attribute, and that attribute gives the editor
 * its label, default value and, for numbers, range and unit. The two are matched only by that
 * string, so renaming a setting means changing the attribute and the property together. Attributes
 * and properties are both kept in alphabetical order of key, which makes a missing partner easy to
 * spot. The class only stores values and checks no setting against another.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Stage of the Muri hub, which runs several Muri tasks as parts of one stage. Each part's
    /// panel reads its own prefixed settings here (SimonSquared..., Stroop..., Sternberg...) when
    /// it is hub managed; ITIDuration, StimulusDisplayTime and TrialTimeoutTime are the hub's own.
    /// Durations are in seconds; trial lists are the parts' fixed trial strings.
    /// </summary>
    [PropertyChoiceTitle("New Muri Hub Task", "NewMuriHubTask")]
    [PropertyChoiceInfo("New Muri Hub Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "New Muri Hub Task")]
    [DoubleFieldDisplay("AxCptBorderDuration", "Ax Cpt Border Duration", 1.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("AxCptCueDuration", "Ax Cpt Cue Duration", 1.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("AxCptDelayDuration", "Ax Cpt Delay Duration", 1.0, 0.0, double.MaxValue, "s")]
    [BoolDisplay("AxCptEnablePractice", "Ax Cpt Enable Practice", true)]
    [BoolDisplay("AxCptEnableRemedial", "Ax Cpt Enable Remedial", true)]
    [BoolDisplay("AxCptEnableTutorial", "Ax Cpt Enable Tutorial", true)]
    [DoubleFieldDisplay("AxCptITIDuration", "Ax Cpt ITI Duration", 1.0, 0.0, double.MaxValue, "s")]
    [StringFieldDisplay("AxCptPracticeTrials", "Ax Cpt Practice Trials", "")]
    [StringFieldDisplay("AxCptPracticeTrials2", "Ax Cpt Practice Trials2", "")]
    [DoubleFieldDisplay("AxCptProbeDuration", "Ax Cpt Probe Duration", 1.0, 0.0, double.MaxValue, "s")]
    [BoolDisplay("AxCptTaskOnly", "Ax Cpt Task Only", false)]
    [StringFieldDisplay("AxCptTrials", "Ax Cpt Trials", "")]
    [StringFieldDisplay("Back2DatasetId", "Back2 Dataset Id", "default")]
    [BoolDisplay("Back2EnablePractice", "Back2 Enable Practice", true)]
    [BoolDisplay("Back2EnableRemedial", "Back2 Enable Remedial", true)]
    [BoolDisplay("Back2EnableTutorial", "Back2 Enable Tutorial", true)]
    [StringFieldDisplay("Back2PracticeTrials", "Back2 Practice Trials", "")]
    [BoolDisplay("Back2TaskOnly", "Back2 Task Only", false)]
    [StringFieldDisplay("Back2TrialJsonFile", "Back2 Trial Json File", "")]
    [StringFieldDisplay("Back2Trials", "Back2 Trials", "")]
    [DoubleFieldDisplay("CuedTaskSwitchingCueDuration", "Cued Task Switching Cue Duration", 1.0, 0.0, double.MaxValue, "s")]
    [StringFieldDisplay("CuedTaskSwitchingDatasetId", "Cued Task Switching Dataset Id", "default")]
    [DoubleFieldDisplay("CuedTaskSwitchingDelayDuration", "Cued Task Switching Delay Duration", 1.0, 0.0, double.MaxValue, "s")]
    [BoolDisplay("CuedTaskSwitchingEnablePractice", "Cued Task Switching Enable Practice", true)]
    [BoolDisplay("CuedTaskSwitchingEnablePractice2", "Cued Task Switching Enable Practice2", true)]
    [BoolDisplay("CuedTaskSwitchingEnablePractice3", "Cued Task Switching Enable Practice3", true)]
    [BoolDisplay("CuedTaskSwitchingEnableRemedial", "Cued Task Switching Enable Remedial", true)]
    [BoolDisplay("CuedTaskSwitchingEnableRemedial2", "Cued Task Switching Enable Remedial2", true)]
    [BoolDisplay("CuedTaskSwitchingEnableRemedial3", "Cued Task Switching Enable Remedial3", true)]
    [BoolDisplay("CuedTaskSwitchingEnableTutorial", "Cued Task Switching Enable Tutorial", true)]
    [BoolDisplay("CuedTaskSwitchingEnableTutorial2", "Cued Task Switching Enable Tutorial2", true)]
    [BoolDisplay("CuedTaskSwitchingEnableTutorial3", "Cued Task Switching Enable Tutorial3", true)]
    [DoubleFieldDisplay("CuedTaskSwitchingFeedbackDuration", "Cued Task Switching Feedback Duration", 1.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("CuedTaskSwitchingITIDuration", "Cued Task Switching ITI Duration", 1.0, 0.0, double.MaxValue, "s")]
    [StringFieldDisplay("CuedTaskSwitchingPracticeTrials", "Cued Task Switching Practice Trials", "")]
    [StringFieldDisplay("CuedTaskSwitchingPracticeTrials2", "Cued Task Switching Practice Trials2", "")]
    [StringFieldDisplay("CuedTaskSwitchingPracticeTrials3", "Cued Task Switching Practice Trials3", "")]
    [DoubleFieldDisplay("CuedTaskSwitchingProbeDuration", "Cued Task Switching Probe Duration", 1.0, 0.0, double.MaxValue, "s")]
    [BoolDisplay("CuedTaskSwitchingTaskOnly", "Cued Task Switching Task Only", false)]
    [StringFieldDisplay("CuedTaskSwitchingTrialJsonFile", "Cued Task Switching Trial Json File", "")]
    [StringFieldDisplay("CuedTaskSwitchingTrials", "Cued Task Switching Trials", "")]
    [BoolDisplay("FlankerEnablePractice", "Flanker Enable Practice", true)]
    [BoolDisplay("FlankerEnableRemedial", "Flanker Enable Remedial", true)]
    [BoolDisplay("FlankerEnableTutorial", "Flanker Enable Tutorial", true)]
    [StringFieldDisplay("FlankerPracticeTrials", "Flanker Practice Trials", "")]
    [BoolDisplay("FlankerTaskOnly", "Flanker Task Only", false)]
    [StringFieldDisplay("FlankerTrials", "Flanker Trials", "")]
    [DoubleFieldDisplay("ITIDuration", "ITI Duration", 1.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("Response1TimeoutTime", "Response1 Timeout Time", 5.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("Response2TimeoutTime", "Response2 Timeout Time", 5.0, 0.0, double.MaxValue, "s")]
    [BoolDisplay("SimonSquaredEnablePractice", "Simon Squared Enable Practice", true)]
    [BoolDisplay("SimonSquaredEnableRemedial", "Simon Squared Enable Remedial", true)]
    [BoolDisplay("SimonSquaredEnableTutorial", "Simon Squared Enable Tutorial", true)]
    [StringFieldDisplay("SimonSquaredPracticeTrials", "Simon Squared Practice Trials", "")]
    [BoolDisplay("SimonSquaredTaskOnly", "Simon Squared Task Only", false)]
    [StringFieldDisplay("SimonSquaredTrials", "Simon Squared Trials", "")]
    [DoubleFieldDisplay("SternbergDelayDuration", "Sternberg Delay Duration", 1.0, 0.0, double.MaxValue, "s")]
    [BoolDisplay("SternbergEnablePractice", "Sternberg Enable Practice", true)]
    [BoolDisplay("SternbergEnableRemedial", "Sternberg Enable Remedial", true)]
    [BoolDisplay("SternbergEnableTutorial", "Sternberg Enable Tutorial", true)]
    [DoubleFieldDisplay("SternbergITIDuration", "Sternberg ITI Duration", 1.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("SternbergList1Duration", "Sternberg List1 Duration", 1.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("SternbergList2Duration", "Sternberg List2 Duration", 1.0, 0.0, double.MaxValue, "s")]
    [StringFieldDisplay("SternbergPracticeTrials", "Sternberg Practice Trials", "")]
    [DoubleFieldDisplay("SternbergProbeDuration", "Sternberg Probe Duration", 1.0, 0.0, double.MaxValue, "s")]
    [BoolDisplay("SternbergTaskOnly", "Sternberg Task Only", false)]
    [StringFieldDisplay("SternbergTrials", "Sternberg Trials", "")]
    [DoubleFieldDisplay("StimulusDisplayTime", "Stimulus Display Time", 1.0, 0.0, double.MaxValue, "s")]
    [BoolDisplay("StroopEnablePractice", "Stroop Enable Practice", true)]
    [BoolDisplay("StroopEnableRemedial", "Stroop Enable Remedial", true)]
    [BoolDisplay("StroopEnableTutorial", "Stroop Enable Tutorial", true)]
    [DoubleFieldDisplay("StroopITIDuration", "Stroop ITI Duration", 1.0, 0.0, double.MaxValue, "s")]
    [StringFieldDisplay("StroopPracticeTrials", "Stroop Practice Trials", "")]
    [BoolDisplay("StroopSquaredEnablePractice", "Stroop Squared Enable Practice", true)]
    [BoolDisplay("StroopSquaredEnableRemedial", "Stroop Squared Enable Remedial", true)]
    [BoolDisplay("StroopSquaredEnableTutorial", "Stroop Squared Enable Tutorial", true)]
    [StringFieldDisplay("StroopSquaredPracticeTrials", "Stroop Squared Practice Trials", "")]
    [BoolDisplay("StroopSquaredTaskOnly", "Stroop Squared Task Only", false)]
    [StringFieldDisplay("StroopSquaredTrials", "Stroop Squared Trials", "")]
    [DoubleFieldDisplay("StroopStimulusDuration", "Stroop Stimulus Duration", 1.0, 0.0, double.MaxValue, "s")]
    [BoolDisplay("StroopTaskOnly", "Stroop Task Only", false)]
    [DoubleFieldDisplay("StroopTrialTimeoutTime", "Stroop Trial Timeout Time", 5.0, 0.0, double.MaxValue, "s")]
    [StringFieldDisplay("StroopTrials", "Stroop Trials", "")]
    [DoubleFieldDisplay("TrialTimeoutTime", "Trial Timeout Time", 5.0, 0.0, double.MaxValue, "s")]
    [StringFieldDisplay("Trials", "Trials", "")]
    public class NewMuriHubTaskStageInfo : GeneralBatteryStageInfo
    {
        // Fixed text for the stage type, shown whatever label the stage is given.
        public override string DisplayStageTypeText => "New Muri Hub Task";
        // DisplayText and DisplayName both return StageLabel, so a renamed stage shows its new
        // label in both places. The StageLabel attribute's default, "New Muri Hub Task", is the
        // same text as the type, so the two read alike until the label is edited.
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        // Every double on this class is a duration in seconds whose display range runs from 0 to
        // double.MaxValue, so zero is accepted. Most default to 1.0; the only four that default to
        // 5.0 are Response1TimeoutTime, Response2TimeoutTime, StroopTrialTimeoutTime and
        // TrialTimeoutTime. AxCpt has its own border, cue, delay, probe and ITI durations.
        [DisplayInputField("AxCptBorderDuration")] public double AxCptBorderDuration { get; set; }
        [DisplayInputField("AxCptCueDuration")] public double AxCptCueDuration { get; set; }
        [DisplayInputField("AxCptDelayDuration")] public double AxCptDelayDuration { get; set; }
        // Every Enable flag on this class defaults to true and every TaskOnly flag defaults to
        // false, so a new stage starts with all Enable flags set and no TaskOnly flag set.
        [DisplayInputField("AxCptEnablePractice")] public bool AxCptEnablePractice { get; set; }
        [DisplayInputField("AxCptEnableRemedial")] public bool AxCptEnableRemedial { get; set; }
        [DisplayInputField("AxCptEnableTutorial")] public bool AxCptEnableTutorial { get; set; }
        [DisplayInputField("AxCptITIDuration")] public double AxCptITIDuration { get; set; }
        // Trial lists are raw strings that default to empty, and this class neither parses nor
        // checks them. AxCpt has two practice lists, this one and AxCptPracticeTrials2, but only
        // one EnablePractice flag, and there is no numbered AxCpt flag.
        [DisplayInputField("AxCptPracticeTrials")] public string AxCptPracticeTrials { get; set; }
        [DisplayInputField("AxCptPracticeTrials2")] public string AxCptPracticeTrials2 { get; set; }
        [DisplayInputField("AxCptProbeDuration")] public double AxCptProbeDuration { get; set; }
        [DisplayInputField("AxCptTaskOnly")] public bool AxCptTaskOnly { get; set; }
        [DisplayInputField("AxCptTrials")] public string AxCptTrials { get; set; }
        // Back2 and CuedTaskSwitching are the only parts with a dataset id, and both ids default
        // to the string "default". They are also the only parts with a trial JSON file setting,
        // which defaults to empty.
        [DisplayInputField("Back2DatasetId")] public string Back2DatasetId { get; set; }
        [DisplayInputField("Back2EnablePractice")] public bool Back2EnablePractice { get; set; }
        [DisplayInputField("Back2EnableRemedial")] public bool Back2EnableRemedial { get; set; }
        [DisplayInputField("Back2EnableTutorial")] public bool Back2EnableTutorial { get; set; }
        [DisplayInputField("Back2PracticeTrials")] public string Back2PracticeTrials { get; set; }
        [DisplayInputField("Back2TaskOnly")] public bool Back2TaskOnly { get; set; }
        [DisplayInputField("Back2TrialJsonFile")] public string Back2TrialJsonFile { get; set; }
        [DisplayInputField("Back2Trials")] public string Back2Trials { get; set; }
        // CuedTaskSwitching carries more settings than any other part: cue, delay, probe, feedback
        // and ITI durations, three practice lists, and three numbered sets of tutorial, practice
        // and remedial flags.
        [DisplayInputField("CuedTaskSwitchingCueDuration")] public double CuedTaskSwitchingCueDuration { get; set; }
        [DisplayInputField("CuedTaskSwitchingDatasetId")] public string CuedTaskSwitchingDatasetId { get; set; }
        [DisplayInputField("CuedTaskSwitchingDelayDuration")] public double CuedTaskSwitchingDelayDuration { get; set; }
        // The flags numbered 2 and 3 share their suffix with the practice lists
        // CuedTaskSwitchingPracticeTrials2 and CuedTaskSwitchingPracticeTrials3 and with the
        // Tutorial and Remedial flags of the same number. Each of these is still a separate
        // setting with its own default of true, and nothing here ties one to another.
        [DisplayInputField("CuedTaskSwitchingEnablePractice")] public bool CuedTaskSwitchingEnablePractice { get; set; }
        [DisplayInputField("CuedTaskSwitchingEnablePractice2")] public bool CuedTaskSwitchingEnablePractice2 { get; set; }
        [DisplayInputField("CuedTaskSwitchingEnablePractice3")] public bool CuedTaskSwitchingEnablePractice3 { get; set; }
        [DisplayInputField("CuedTaskSwitchingEnableRemedial")] public bool CuedTaskSwitchingEnableRemedial { get; set; }
        [DisplayInputField("CuedTaskSwitchingEnableRemedial2")] public bool CuedTaskSwitchingEnableRemedial2 { get; set; }
        [DisplayInputField("CuedTaskSwitchingEnableRemedial3")] public bool CuedTaskSwitchingEnableRemedial3 { get; set; }
        [DisplayInputField("CuedTaskSwitchingEnableTutorial")] public bool CuedTaskSwitchingEnableTutorial { get; set; }
        [DisplayInputField("CuedTaskSwitchingEnableTutorial2")] public bool CuedTaskSwitchingEnableTutorial2 { get; set; }
        [DisplayInputField("CuedTaskSwitchingEnableTutorial3")] public bool CuedTaskSwitchingEnableTutorial3 { get; set; }
        // This is the only feedback duration in the stage; no other part has a feedback-time
        // setting on this class.
        [DisplayInputField("CuedTaskSwitchingFeedbackDuration")] public double CuedTaskSwitchingFeedbackDuration { get; set; }
        [DisplayInputField("CuedTaskSwitchingITIDuration")] public double CuedTaskSwitchingITIDuration { get; set; }
        [DisplayInputField("CuedTaskSwitchingPracticeTrials")] public string CuedTaskSwitchingPracticeTrials { get; set; }
        [DisplayInputField("CuedTaskSwitchingPracticeTrials2")] public string CuedTaskSwitchingPracticeTrials2 { get; set; }
        [DisplayInputField("CuedTaskSwitchingPracticeTrials3")] public string CuedTaskSwitchingPracticeTrials3 { get; set; }
        [DisplayInputField("CuedTaskSwitchingProbeDuration")] public double CuedTaskSwitchingProbeDuration { get; set; }
        [DisplayInputField("CuedTaskSwitchingTaskOnly")] public bool CuedTaskSwitchingTaskOnly { get; set; }
        [DisplayInputField("CuedTaskSwitchingTrialJsonFile")] public string CuedTaskSwitchingTrialJsonFile { get; set; }
        [DisplayInputField("CuedTaskSwitchingTrials")] public string CuedTaskSwitchingTrials { get; set; }
        // Flanker, SimonSquared and StroopSquared each have the same six settings: three Enable
        // flags, a practice list, a TaskOnly flag and a trial list. None of the three, nor Back2,
        // has a duration setting of its own here.
        [DisplayInputField("FlankerEnablePractice")] public bool FlankerEnablePractice { get; set; }
        [DisplayInputField("FlankerEnableRemedial")] public bool FlankerEnableRemedial { get; set; }
        [DisplayInputField("FlankerEnableTutorial")] public bool FlankerEnableTutorial { get; set; }
        [DisplayInputField("FlankerPracticeTrials")] public string FlankerPracticeTrials { get; set; }
        [DisplayInputField("FlankerTaskOnly")] public bool FlankerTaskOnly { get; set; }
        [DisplayInputField("FlankerTrials")] public string FlankerTrials { get; set; }
        // ITIDuration, StimulusDisplayTime and TrialTimeoutTime carry no part prefix. AxCpt,
        // CuedTaskSwitching, Sternberg and Stroop also have their own prefixed ITI durations, and
        // Stroop has its own trial timeout. The prefixed and unprefixed values are separate
        // settings and can differ.
        [DisplayInputField("ITIDuration")] public double ITIDuration { get; set; }
        // The two response timeouts are separate settings with no part prefix, each defaulting to
        // 5.0 seconds. Neither is tied to TrialTimeoutTime.
        [DisplayInputField("Response1TimeoutTime")] public double Response1TimeoutTime { get; set; }
        [DisplayInputField("Response2TimeoutTime")] public double Response2TimeoutTime { get; set; }
        [DisplayInputField("SimonSquaredEnablePractice")] public bool SimonSquaredEnablePractice { get; set; }
        [DisplayInputField("SimonSquaredEnableRemedial")] public bool SimonSquaredEnableRemedial { get; set; }
        [DisplayInputField("SimonSquaredEnableTutorial")] public bool SimonSquaredEnableTutorial { get; set; }
        [DisplayInputField("SimonSquaredPracticeTrials")] public string SimonSquaredPracticeTrials { get; set; }
        [DisplayInputField("SimonSquaredTaskOnly")] public bool SimonSquaredTaskOnly { get; set; }
        [DisplayInputField("SimonSquaredTrials")] public string SimonSquaredTrials { get; set; }
        // Sternberg's timing is split into two list durations, a delay, a probe and an ITI, each a
        // separate setting defaulting to 1.0 second.
        [DisplayInputField("SternbergDelayDuration")] public double SternbergDelayDuration { get; set; }
        [DisplayInputField("SternbergEnablePractice")] public bool SternbergEnablePractice { get; set; }
        [DisplayInputField("SternbergEnableRemedial")] public bool SternbergEnableRemedial { get; set; }
        [DisplayInputField("SternbergEnableTutorial")] public bool SternbergEnableTutorial { get; set; }
        [DisplayInputField("SternbergITIDuration")] public double SternbergITIDuration { get; set; }
        [DisplayInputField("SternbergList1Duration")] public double SternbergList1Duration { get; set; }
        [DisplayInputField("SternbergList2Duration")] public double SternbergList2Duration { get; set; }
        [DisplayInputField("SternbergPracticeTrials")] public string SternbergPracticeTrials { get; set; }
        [DisplayInputField("SternbergProbeDuration")] public double SternbergProbeDuration { get; set; }
        [DisplayInputField("SternbergTaskOnly")] public bool SternbergTaskOnly { get; set; }
        [DisplayInputField("SternbergTrials")] public string SternbergTrials { get; set; }
        // This is the hub's own display time. StroopStimulusDuration further down is a separate
        // Stroop setting that has the same 1.0-second default.
        [DisplayInputField("StimulusDisplayTime")] public double StimulusDisplayTime { get; set; }
        // Stroop is the only part with both a prefixed stimulus duration and a prefixed trial
        // timeout, as well as its own ITI.
        [DisplayInputField("StroopEnablePractice")] public bool StroopEnablePractice { get; set; }
        [DisplayInputField("StroopEnableRemedial")] public bool StroopEnableRemedial { get; set; }
        [DisplayInputField("StroopEnableTutorial")] public bool StroopEnableTutorial { get; set; }
        [DisplayInputField("StroopITIDuration")] public double StroopITIDuration { get; set; }
        [DisplayInputField("StroopPracticeTrials")] public string StroopPracticeTrials { get; set; }
        [DisplayInputField("StroopSquaredEnablePractice")] public bool StroopSquaredEnablePractice { get; set; }
        [DisplayInputField("StroopSquaredEnableRemedial")] public bool StroopSquaredEnableRemedial { get; set; }
        [DisplayInputField("StroopSquaredEnableTutorial")] public bool StroopSquaredEnableTutorial { get; set; }
        [DisplayInputField("StroopSquaredPracticeTrials")] public string StroopSquaredPracticeTrials { get; set; }
        [DisplayInputField("StroopSquaredTaskOnly")] public bool StroopSquaredTaskOnly { get; set; }
        [DisplayInputField("StroopSquaredTrials")] public string StroopSquaredTrials { get; set; }
        [DisplayInputField("StroopStimulusDuration")] public double StroopStimulusDuration { get; set; }
        [DisplayInputField("StroopTaskOnly")] public bool StroopTaskOnly { get; set; }
        // Defaults to 5.0 seconds, the same as the hub's TrialTimeoutTime, but the two values are
        // stored separately.
        [DisplayInputField("StroopTrialTimeoutTime")] public double StroopTrialTimeoutTime { get; set; }
        [DisplayInputField("StroopTrials")] public string StroopTrials { get; set; }
        [DisplayInputField("TrialTimeoutTime")] public double TrialTimeoutTime { get; set; }
        // This is the hub's own trial list. It has no prefix, is empty by default, and sits apart
        // from each part's lists above.
        [DisplayInputField("Trials")] public string Trials { get; set; }
    }
}
