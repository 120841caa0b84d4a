using System;
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>Per-block settings of a complex (parallel) task.</summary>
    public interface IParallelBlockPropertyGroup : IPropertyGroup
    {
    }

    /// <summary>How matrix-reasoning trials are grouped into blocks.</summary>
    public interface IMatrixReasoningBlockBehavior : IPropertyGroup
    {
        bool IsBlockBased { get; }
        int GetBlockSize(int blockIndex, int trialCount);
        IMatrixReasoningBlockTimeLimit GetBlockTimeLimit();
    }

    /// <summary>The time limit and submit delay of each matrix-reasoning block, in seconds.</summary>
    public interface IMatrixReasoningBlockTimeLimit : IPropertyGroup
    {
        int GetBlockSubmitDelaySeconds(int blockIndex);
        int GetBlockTimeLimitSeconds(int blockIndex);
    }

    /// <summary>A stage that, when submitted, hands over a different stage to run in its place.</summary>
    public interface ISubmitBatteryStageOverride
    {
        BatteryStageInfo SubmitNewBatteryStage();
    }

    /// <summary>What a session-timer stage does (start or end the timer).</summary>
    public interface ISessionTimerPropertyGroup : IPropertyGroup
    {
    }

    /// <summary>The settings of a progression (sub-battery) controller.</summary>
    public interface IProgressionControllerProperties : IPropertyGroup
    {
    }

    /// <summary>A frequency band an ambient-noise measurement checks, with its level limit in dB SPL.</summary>
    [DoubleFieldDisplay("MaxLevel", "Maximum Level", 40, -100, 200, "dB SPL")]
    public abstract class BaseMonitorBand : CommonPropertyGroup
    {
        [DisplayInputField("MaxLevel")] public double MaxLevel { get; set; }

        public abstract double LowerFrequency { get; }
        public abstract double UpperFrequency { get; }
    }

    /// <summary>A band given by its centre and its width in octaves.</summary>
    [PropertyChoiceTitle("Bandwidth Band", "BandwidthMonitorBand")]
    [DoubleFieldDisplay("CenterFrequency", "Center Frequency", 1000, 20, 20000, "Hz")]
    [DoubleFieldDisplay("Bandwidth", "Bandwidth", 1.0 / 3, 0, 10, "octaves")]
    public class BandwidthMonitorBand : BaseMonitorBand
    {
        [DisplayInputField("CenterFrequency")] public double CenterFrequency { get; set; }
        [DisplayInputField("Bandwidth")] public double Bandwidth { get; set; }

        public override double LowerFrequency => CenterFrequency * Math.Pow(2, -Bandwidth / 2);
        public override double UpperFrequency => CenterFrequency * Math.Pow(2, Bandwidth / 2);
    }

    /// <summary>A band given by its edges.</summary>
    [PropertyChoiceTitle("Range Band", "RangeMonitorBand")]
    [DoubleFieldDisplay("Lower", "Lower Frequency", 500, 20, 20000, "Hz")]
    [DoubleFieldDisplay("Upper", "Upper Frequency", 2000, 20, 20000, "Hz")]
    public class RangeMonitorBand : BaseMonitorBand
    {
        [DisplayInputField("Lower")] public double Lower { get; set; }
        [DisplayInputField("Upper")] public double Upper { get; set; }

        public override double LowerFrequency => Lower;
        public override double UpperFrequency => Upper;
    }
}

namespace Stimuli
{
    /// <summary>The stimulus sets of the near-transfer n-back.</summary>
    public enum NearTransferSet
    {
        Animals = 0,
        Fruits_and_Veggies,
        FruitsAndVeggies = Fruits_and_Veggies,
        Vehicles,
        AudioTones,
        AudioLetters,
        MAX
    }
}

namespace Stimuli
{
    /// <summary>Options an assessment sets for testing its tasks: how trial feedback is shown.</summary>
    public interface ITestingFeatures : IPropertyGroup
    {
        public enum FeedbackTypeEnum
        {
            Checkmark = 0,
            Color,
            MAX
        }

        FeedbackTypeEnum GetFeedbackType();

        /// <summary>Whether a correct response is shown as such.</summary>
        bool GetDisplayFeedbackPositive();

        /// <summary>Whether a wrong response is shown as such.</summary>
        bool GetDisplayFeedbackNegative();

        /// <summary>Whether the trial's parameters are shown on screen.</summary>
        bool GetDisplayParameters();
    }

    [PropertyChoiceTitle("Testing Features", "TestingFeatures")]
    [EnumDropdownDisplay("FeedbackType", "Feedback Type", (int)ITestingFeatures.FeedbackTypeEnum.Checkmark)]
    [BoolDisplay("DisplayFeedbackPositive", "Show Positive Feedback", true)]
    [BoolDisplay("DisplayFeedbackNegative", "Show Negative Feedback", true)]
    [BoolDisplay("DisplayParameters", "Show Parameters", false)]
    public class TestingFeatures : CommonPropertyGroup, ITestingFeatures
    {
        [DisplayInputField("FeedbackType")]
        public ITestingFeatures.FeedbackTypeEnum FeedbackType { get; set; }

        [DisplayInputField("DisplayFeedbackPositive")]
        public bool DisplayFeedbackPositive { get; set; }

        [DisplayInputField("DisplayFeedbackNegative")]
        public bool DisplayFeedbackNegative { get; set; }

        [DisplayInputField("DisplayParameters")]
        public bool DisplayParameters { get; set; }

        public ITestingFeatures.FeedbackTypeEnum GetFeedbackType() => FeedbackType;

        public bool GetDisplayFeedbackPositive() => DisplayFeedbackPositive;

        public bool GetDisplayFeedbackNegative() => DisplayFeedbackNegative;

        public bool GetDisplayParameters() => DisplayParameters;
    }
}

namespace Stimuli.BKBSentences
{
    /// <summary>How the response buttons of a sentence task are laid out.</summary>
    public enum Layout
    {
        Vertical = 0,
        Horizontal,
        Circle,
        MAX
    }
}
