/*
 * Two property sets that configure SessionTimedTaskHelper and receive its outputs.
 * NullSessionTimedTaskProperties turns the session off with fixed values, while
 * GeneralSessionTimedTaskProperties exposes each setting as an editable field, with the class
 * attributes naming a label and a starting value for each one.
 */
using RALNOFEN.Parameters;

namespace CoreSessionTimer
{
    [PropertyGroupTitle("None")]
    [PropertyChoiceTitle("None")]
    public class NullSessionTimedTaskProperties : CommonPropertyGroup, ISessionTimedTaskProperties
    {
        /// <summary>
        /// With UseSession false the helper never looks up a timer, so it reads none of the other
        /// fixed values here and leaves ShouldRepeat and ShouldContinueSession as they were.
        /// </summary>
        public bool UseSession => false;
        [PropertyGroupItemTitle("ItemTitle")]
        public string ItemTitle { get; set; }
        public string Key => "";
        public int MaxRepeatCount => 0;
        public double MinTimeForRepeat => 0;
        public bool InterruptTaskOnSessionEnd => false;
        public bool PauseTimerOutsideTask => false;

        public bool ShouldRepeat { get; set; }
        public bool ShouldContinueSession { get; set; }
    }
    
    /// <summary>
    /// Starting values come from the attributes: an empty key, 2 repeats, 60 remaining for a repeat
    /// (labelled seconds), interrupting on timeout, and no pausing between tasks.
    /// </summary>
    [PropertyGroupTitle("Use Session Timer")]
    [PropertyChoiceTitle("Use Session Timer")]
    [StringFieldDisplay("Key","Key","")]
    [IntFieldDisplay("MaxRepeatCount","Max # Repeats Allowed", 2)]
    [DoubleFieldDisplay(nameof(MinTimeForRepeat), "Min Remaining Time Needed for Repeat", 60, units:"s")]
    [BoolDisplay(nameof(InterruptTaskOnSessionEnd), "Interrupt Task When Session Times Out", true)]
    [BoolDisplay(nameof(PauseTimerOutsideTask), "Pause Timer Outside of Task", false)]
    [StringFieldDisplay(nameof(ShouldRepeat), "Should Repeat (Output)", "shouldRepeat")]
    [StringFieldDisplay(nameof(ShouldContinueSession), "Should Continue Session (Output)", "shouldContinueSession")]
    public class GeneralSessionTimedTaskProperties : CommonPropertyGroup, ISessionTimedTaskProperties
    {
        [PropertyGroupItemTitle("ItemTitle")]
        public string ItemTitle { get; set; }

        [DisplayInputField("Key")]
        public string Key { get; set; }
        
        [DisplayInputFieldKey("Key")]
        public string KeyKey { get; set; }
        
        [DisplayInputField("MaxRepeatCount")]
        public int MaxRepeatCount { get; set; }

        [DisplayInputFieldKey("MaxRepeatCount")]
        public string MaxRepeatCountKey { get; set; }
        
        [DisplayInputField(nameof(MinTimeForRepeat))]
        public double MinTimeForRepeat { get; set; }
        
        [DisplayInputField(nameof(InterruptTaskOnSessionEnd))]
        public bool InterruptTaskOnSessionEnd { get; set; }
        
        [DisplayInputField(nameof(PauseTimerOutsideTask))]
        public bool PauseTimerOutsideTask { get; set; }

        /// <summary>
        /// Written by FinalizeAndSetOutputs; true only when a repeat is wanted, time remains above
        /// MinTimeForRepeat and the repeat count is below MaxRepeatCount.
        /// </summary>
        [OutputField(nameof(ShouldRepeat))]
        public bool ShouldRepeat { get; set; }
        
        [DisplayOutputFieldKey(nameof(ShouldRepeat))]
        public string ShouldRepeatKey { get; set; }
        
        [OutputField(nameof(ShouldContinueSession))]
        public bool ShouldContinueSession { get; set; }
        
        [DisplayOutputFieldKey(nameof(ShouldContinueSession))]
        public string ShouldContinueSessionKey { get; set; }
        public bool UseSession => true;
    }
}
