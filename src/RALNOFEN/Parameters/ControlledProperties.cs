using System;
using System.Collections.Generic;
using System.Linq;

namespace RALNOFEN.Parameters
{
    /// <summary>How a controlled parameter's value follows its step.</summary>
    public enum StepScaling
    {
        /// <summary>BaseValue + step * BaseStepSize.</summary>
        Linear = 0,
        /// <summary>ConvergenceValue + (BaseValue - ConvergenceValue) * BaseMajorFactor^(step / StepsToMajorFactor).</summary>
        Exponential
    }

    /// <summary>A property group whose value a control source (an algorithm) moves by steps.</summary>
    public interface IControlledParameter : IPropertyGroup
    {
        int StepValue { get; set; }
        StepScaling Scaling { get; set; }
    }

    /// <summary>One controlled parameter as its control source sees it.</summary>
    public class ControlledParameterTemplate
    {
        public IControlledParameter Parameter { get; }
        public string Name { get; }

        public ControlledParameterTemplate(IControlledParameter parameter)
        {
            Parameter = parameter;
            Name = parameter.GetGroupPath();
        }

        public int StepValue
        {
            get => Parameter.StepValue;
            set => Parameter.StepValue = value;
        }

        /// <summary>The templates of every controlled parameter in the group and the groups under it.</summary>
        public static List<ControlledParameterTemplate> Gather(IPropertyGroup root)
        {
            List<ControlledParameterTemplate> templates = new List<ControlledParameterTemplate>();
            void Visit(IPropertyGroup group)
            {
                if (group is IControlledParameter controlled)
                {
                    templates.Add(new ControlledParameterTemplate(controlled));
                }

                foreach (IPropertyGroup child in group.GetAllPropertyGroups())
                {
                    Visit(child);
                }
            }

            Visit(root);
            return templates;
        }
    }

    /// <summary>Something (an algorithm) that moves the steps of the controlled parameters given to it.</summary>
    public interface IControlSource
    {
        void RegisterControlledParameters(List<ControlledParameterTemplate> controlledParameters);
    }

    /// <summary>
    /// A double that follows a control source's step, kept within Min and Max. Subclasses declare
    /// the displays (and defaults) of the fields they use.
    /// </summary>
    public abstract class ControlledSimpleDoubleProperty : StimulusPropertyGroup, IControlledParameter
    {
        [DisplayInputField("BaseValue")] public double BaseValue { get; set; }
        [DisplayInputField("ConvergenceValue")] public double ConvergenceValue { get; set; }
        [DisplayInputField("Min")] public double Min { get; set; }
        [DisplayInputField("Max")] public double Max { get; set; }
        [DisplayInputField("BaseMajorFactor")] public double BaseMajorFactor { get; set; }
        [DisplayInputField("StepsToMajorFactor")] public double StepsToMajorFactor { get; set; }
        [DisplayInputField("BaseStepSize")] public double BaseStepSize { get; set; }

        public int StepValue { get; set; }
        public StepScaling Scaling { get; set; }

        protected double GetValue()
        {
            double value = Scaling == StepScaling.Exponential && StepsToMajorFactor != 0
                ? ConvergenceValue + (BaseValue - ConvergenceValue) * Math.Pow(BaseMajorFactor, StepValue / StepsToMajorFactor)
                : BaseValue + StepValue * BaseStepSize;
            return Math.Max(Min, Math.Min(Max, value));
        }
    }

    /// <summary>A controlled double for target intervals; reference intervals get StandardValue.</summary>
    public abstract class ControlledDoubleProperty : ControlledSimpleDoubleProperty
    {
        [DisplayInputField("StandardValue")] public double StandardValue { get; set; }

        protected double GetValue(bool target) => target ? GetValue() : StandardValue;
    }

    /// <summary>An int that follows a control source's step, kept within Min and Max.</summary>
    public abstract class ControlledSimpleIntProperty : StimulusPropertyGroup, IControlledParameter
    {
        [DisplayInputField("BaseValue")] public int BaseValue { get; set; }
        [DisplayInputField("ConvergenceValue")] public int ConvergenceValue { get; set; }
        [DisplayInputField("Min")] public int Min { get; set; }
        [DisplayInputField("Max")] public int Max { get; set; }
        [DisplayInputField("BaseMajorFactor")] public int BaseMajorFactor { get; set; }
        [DisplayInputField("StepsToMajorFactor")] public int StepsToMajorFactor { get; set; }
        [DisplayInputField("BaseStepSize")] public int BaseStepSize { get; set; }

        public int StepValue { get; set; }
        public StepScaling Scaling { get; set; }

        protected int GetValue()
        {
            double value = Scaling == StepScaling.Exponential && StepsToMajorFactor != 0
                ? ConvergenceValue + (BaseValue - ConvergenceValue) * Math.Pow(BaseMajorFactor, StepValue / (double)StepsToMajorFactor)
                : BaseValue + StepValue * BaseStepSize;
            return (int)Math.Max(Min, Math.Min(Max, Math.Round(value)));
        }
    }

    /// <summary>
    /// A double under the key "Value" for target intervals; reference intervals get the value its
    /// StandardBehavior gives (the same value, or a "StandardValue" of its own).
    /// </summary>
    public abstract class SimpleDoubleValueStore : SimpleValueStore<double>
    {
        [AppendSelection(typeof(MirroredStandardBehavior<double>), typeof(SplitStandardBehavior<double>))]
        public IStandardBehavior<double> StandardBehavior { get; set; }

        protected double GetValue(bool target) => target ? Value : StandardBehavior.GetStandard(Value);
    }

    /// <summary>
    /// When a randomizing property draws a new value. The three sets of names (stimulus use, task
    /// blocks, and the short forms) share their numbers.
    /// </summary>
    public enum GenerationPhase
    {
        ImmediatelyAfterStimulusCreation = 0,
        BeforeStimulusUse = 1,
        UponStimulusUse = 2,
        OncePerExperienceBlockInstance = 3,

        Immediately = 0,
        PerTrial = 1,
        TrialSequence = 2,
        Locked = 3,

        NONE = 0,
        TRIAL = 1,
        STIMULI = 2,
        BLOCK = 3
    }

    /// <summary>The choices the generation-frequency dropdowns offer.</summary>
    public static class GenerationPhaseDisplay
    {
        private static List<ValueNamePair> Choices(params (GenerationPhase phase, string name)[] choices) =>
            choices.Select(c => new ValueNamePair((int)c.phase, c.name)).ToList();

        public static List<ValueNamePair> GenFreq123() => Choices(
            (GenerationPhase.BeforeStimulusUse, "Before Stimulus Use"),
            (GenerationPhase.UponStimulusUse, "Upon Stimulus Use"),
            (GenerationPhase.OncePerExperienceBlockInstance, "Once Per Block"));

        public static List<ValueNamePair> GenFreq23() => Choices(
            (GenerationPhase.UponStimulusUse, "Upon Stimulus Use"),
            (GenerationPhase.OncePerExperienceBlockInstance, "Once Per Block"));

        public static List<ValueNamePair> GenFreqBlock123() => Choices(
            (GenerationPhase.PerTrial, "Per Trial"),
            (GenerationPhase.TrialSequence, "Per Trial Sequence"),
            (GenerationPhase.Locked, "Locked"));
    }

    /// <summary>A stimulus property that draws random values at the phases InitiatePhase announces.</summary>
    public abstract class RandomizingStimulusPropertyGroup : StimulusPropertyGroup
    {
        protected readonly Random Randomizer = new Random();

        public abstract void InitiatePhase(GenerationPhase phase);

        public static List<ValueNamePair> GenFreq123() => GenerationPhaseDisplay.GenFreq123();
        public static List<ValueNamePair> GenFreq23() => GenerationPhaseDisplay.GenFreq23();
        public static List<ValueNamePair> GenFreqBlock123() => GenerationPhaseDisplay.GenFreqBlock123();
    }

    /// <summary>
    /// Shared draw logic: a new value is drawn when the phase announced is the one
    /// GenerationFrequency names, or at once on every read for ImmediatelyAfterStimulusCreation.
    /// </summary>
    public abstract class RandomizingProperty<T> : RandomizingStimulusPropertyGroup
    {
        private T value;
        private bool drawn;

        [DisplayInputField("GenerationFrequency")]
        public GenerationPhase GenerationFrequency { get; set; }

        protected abstract T Draw();

        protected T CurrentValue
        {
            get
            {
                if (GenerationFrequency == GenerationPhase.ImmediatelyAfterStimulusCreation || !drawn)
                {
                    value = Draw();
                    drawn = true;
                }

                return value;
            }
        }

        public override void InitiatePhase(GenerationPhase phase)
        {
            if (phase == GenerationFrequency)
            {
                value = Draw();
                drawn = true;
            }
        }
    }

    /// <summary>A double drawn as CentralValue times RovingRadialFactor to a power between -1 and 1, within the bounds.</summary>
    public abstract class RandomizingDoubleProperty : RandomizingProperty<double>
    {
        [DisplayInputField("LowerBound")] public double LowerBound { get; set; }
        [DisplayInputField("UpperBound")] public double UpperBound { get; set; }
        [DisplayInputField("CentralValue")] public double CentralValue { get; set; }
        [DisplayInputField("RovingRadius")] public double RovingRadius { get; set; }
        [DisplayInputField("RovingRadialFactor")] public double RovingRadialFactor { get; set; }

        public double DoubleValue => CurrentValue;

        protected override double Draw()
        {
            double value = CentralValue * Math.Pow(RovingRadialFactor, 2.0 * Randomizer.NextDouble() - 1.0);
            return Math.Max(LowerBound, Math.Min(UpperBound, value));
        }
    }

    /// <summary>A double drawn uniformly within RovingRadius of CentralValue, within the bounds.</summary>
    public abstract class RandomizingLinearDoubleProperty : RandomizingProperty<double>
    {
        [DisplayInputField("LowerBound")] public double LowerBound { get; set; }
        [DisplayInputField("UpperBound")] public double UpperBound { get; set; }
        [DisplayInputField("CentralValue")] public double CentralValue { get; set; }
        [DisplayInputField("RovingRadius")] public double RovingRadius { get; set; }

        public double DoubleValue => CurrentValue;

        protected override double Draw()
        {
            double value = CentralValue + RovingRadius * (2.0 * Randomizer.NextDouble() - 1.0);
            return Math.Max(LowerBound, Math.Min(UpperBound, value));
        }
    }

    /// <summary>An int drawn uniformly within RovingRadius of CentralValue, within the bounds.</summary>
    public abstract class RandomizingIntProperty : RandomizingProperty<int>
    {
        [DisplayInputField("LowerBound")] public int LowerBound { get; set; }
        [DisplayInputField("UpperBound")] public int UpperBound { get; set; }
        [DisplayInputField("CentralValue")] public int CentralValue { get; set; }
        [DisplayInputField("RovingRadius")] public int RovingRadius { get; set; }

        public int IntValue => CurrentValue;

        protected override int Draw()
        {
            int value = CentralValue + Randomizer.Next(-RovingRadius, RovingRadius + 1);
            return Math.Max(LowerBound, Math.Min(UpperBound, value));
        }
    }
}
