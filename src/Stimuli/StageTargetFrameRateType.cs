using RALNOFEN.Parameters;
using System.Xml.Serialization;

namespace Stimuli
{
    /// <summary>
    /// No target frame rate for the current stage
    /// 
    /// Contains no additional parameters, the target frame rate is always 0
    /// </summary>
    [PropertyChoiceTitle("None", "")]
    public class NoStageTargetFrameRate : CommonPropertyGroup, IStageTargetFrameRate
    {
        /// <summary>
        /// Always 0, which is the "no target" value.
        /// </summary>
        public int TargetFrameRate
        {
            get { return 0; }
        }
    }



    /// <summary>
    /// Display a target frame rate input for the current stage
    /// </summary>
    [PropertyChoiceTitle("Target Frame Rate", "")]
    [IntFieldDisplay("TargetFrameRate", "Target Frame Rate", 60, 15, 1000, "")]
    public class StageTargetFrameRate : CommonPropertyGroup, IStageTargetFrameRate
    {
        /// <summary>
        /// The editor limits this to 15 through 1000, with a default of 60, so a configured value
        /// is never 0.
        /// </summary>
        [DisplayInputField("TargetFrameRate")]
        public int TargetFrameRate
        {
            get; set;
        }
        [DisplayInputFieldKey("TargetFrameRate")]
        public string TargetFrameRateKey { get; set; }
    }
}
