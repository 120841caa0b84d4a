namespace RALNOFEN.Parameters
{
    /// <summary>
    /// Gives the value a reference (standard) interval uses, from the value of the target interval.
    /// </summary>
    [PropertyGroupTitle("Standard Behavior")]
    public interface IStandardBehavior<T> : IPropertyGroup
    {
        T GetStandard(T value);
    }

    /// <summary>The standard is the target's own value.</summary>
    [PropertyChoiceTitle("Mirrored", "")]
    public class MirroredStandardBehavior<T> : CommonPropertyGroup, IStandardBehavior<T>
    {
        public T GetStandard(T value) => value;
    }

    /// <summary>The standard is a value of its own, shown with its parent's "StandardValue" display.</summary>
    [PropertyChoiceTitle("Split", "")]
    [FieldMirrorDisplay("StandardValue", "StandardValue", "Standard Value")]
    public class SplitStandardBehavior<T> : CommonPropertyGroup, IStandardBehavior<T>
    {
        [DisplayInputField("StandardValue")]
        public T StandardValue { get; set; }

        public T GetStandard(T value) => StandardValue;
    }
}
