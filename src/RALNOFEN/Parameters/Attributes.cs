using System;
using System.Collections.Generic;
using System.Linq;

namespace RALNOFEN.Parameters
{
    #region Field displays (on the class; name the field, its title and its default)

    /// <summary>
    /// Declares one editable field of a property group: the key it is stored under, the title the
    /// editor shows and the value a new group (or a JSON without the key) starts with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = true)]
    public abstract class FieldDisplayAttribute : Attribute
    {
        public string FieldName { get; protected set; }
        public string DisplayTitle { get; protected set; }
        public string Postfix { get; protected set; } = "";

        /// <summary>The default value, in the field's own type.</summary>
        public abstract object GetDefaultValue();

        protected static string First(params string[] values) => values.FirstOrDefault(v => v != null);
    }

    public class IntFieldDisplayAttribute : FieldDisplayAttribute
    {
        public int DefaultValue { get; }
        public int MinValue { get; }
        public int MaxValue { get; }

        public IntFieldDisplayAttribute(
            string variableName,
            string displayVariableName,
            int defaultValue = 0,
            int minValue = int.MinValue,
            int maxValue = int.MaxValue,
            string postfix = "",
            bool displayInline = false,
            string units = null,
            int initialValue = 0,
            int min = int.MinValue,
            string valueDesignation = null,
            string postpend = null)
        {
            FieldName = variableName;
            DisplayTitle = displayVariableName;
            DefaultValue = defaultValue != 0 ? defaultValue : initialValue;
            MinValue = minValue != int.MinValue ? minValue : min;
            MaxValue = maxValue;
            Postfix = First(units, valueDesignation, postpend, postfix, "");
        }

        /// <summary>
        /// The form whose second argument is named display:. Its object and double parameters
        /// make the positional forms above the better match.
        /// </summary>
        public IntFieldDisplayAttribute(string variableName, object display, int defaultValue = 0, double minValue = int.MinValue, double maxValue = int.MaxValue)
            : this(variableName, display as string, defaultValue, (int)Math.Max(int.MinValue, minValue), (int)Math.Min(int.MaxValue, maxValue)) { }

        public override object GetDefaultValue() => DefaultValue;
    }

    public class DoubleFieldDisplayAttribute : FieldDisplayAttribute
    {
        public double DefaultValue { get; }
        public double MinValue { get; }
        public double MaxValue { get; }

        public DoubleFieldDisplayAttribute(
            string variableName,
            string displayVariableName,
            double defaultValue = 0.0,
            double minValue = double.MinValue,
            double maxValue = double.MaxValue,
            string postfix = "",
            bool displayInline = false,
            string unit = null,
            string units = null,
            string postpend = null,
            string timeTags = null,
            double initialValue = 0.0,
            string valueDesignation = null,
            string displayUnits = null)
        {
            FieldName = variableName;
            DisplayTitle = displayVariableName;
            DefaultValue = defaultValue != 0.0 ? defaultValue : initialValue;
            MinValue = minValue;
            MaxValue = maxValue;
            Postfix = First(unit, units, postpend, timeTags, valueDesignation, displayUnits, postfix, "");
        }

        public override object GetDefaultValue() => DefaultValue;
    }

    public class StringFieldDisplayAttribute : FieldDisplayAttribute
    {
        public string DefaultValue { get; }
        public bool DisplayInline { get; }
        public bool Required { get; }

        public StringFieldDisplayAttribute(
            string fieldName = null,
            string displayTitle = null,
            string initialValue = null,
            bool displayInline = false,
            bool required = false,
            string display = null,
            string defaultValue = null,
            string name = null,
            string title = null,
            string standardValue = null)
        {
            FieldName = First(fieldName, name);
            DisplayTitle = First(displayTitle, display, title, FieldName);
            DefaultValue = First(initialValue, defaultValue, standardValue, "");
            DisplayInline = displayInline;
            Required = required;
        }

        public override object GetDefaultValue() => DefaultValue;
    }

    public class MultiLineStringFieldDisplayAttribute : StringFieldDisplayAttribute
    {
        public MultiLineStringFieldDisplayAttribute(string fieldName, string displayTitle, string initialValue = "")
            : base(fieldName, displayTitle, initialValue) { }
    }

    public class ScriptFieldDisplayAttribute : StringFieldDisplayAttribute
    {
        public ScriptFieldDisplayAttribute(string fieldName, string displayTitle, string initialValue = "")
            : base(fieldName, displayTitle, initialValue) { }
    }

    public class BoolDisplayAttribute : FieldDisplayAttribute
    {
        public bool DefaultValue { get; }
        public bool DisplayInline { get; }

        public BoolDisplayAttribute(string fieldName, string displayTitle, bool initialValue = false, bool displayInline = false)
        {
            FieldName = fieldName;
            DisplayTitle = displayTitle;
            DefaultValue = initialValue;
            DisplayInline = displayInline;
        }

        public override object GetDefaultValue() => DefaultValue;
    }

    /// <summary>
    /// An int or enum field picked from a list; the list comes from the named static method of
    /// the group (returning List&lt;ValueNamePair&gt;), or from the enum itself.
    /// </summary>
    public class EnumDropdownDisplayAttribute : FieldDisplayAttribute
    {
        public int DefaultValue { get; }
        public string ChoiceListMethodName { get; }
        public bool DisplayInline { get; }

        public EnumDropdownDisplayAttribute(string fieldName, string displayTitle, object defaultValue, string choiceListMethodName = null, bool displayInline = false)
        {
            FieldName = fieldName;
            DisplayTitle = displayTitle;
            DefaultValue = defaultValue == null ? 0 : Convert.ToInt32(defaultValue);
            ChoiceListMethodName = choiceListMethodName;
            DisplayInline = displayInline;
        }

        public override object GetDefaultValue() => DefaultValue;
    }

    /// <summary>A string field picked from the list the named static method of the group returns.</summary>
    public class StringDropdownDisplayAttribute : FieldDisplayAttribute
    {
        public string DefaultValue { get; }
        public bool ForceChoice { get; }
        public string GetOptionsMethodName { get; }
        public bool DisplayInline { get; }

        public StringDropdownDisplayAttribute(
            string fieldName,
            string displayTitle,
            string defaultValue = null,
            bool forceChoice = false,
            string getOptionsMethodName = null,
            bool displayInline = false,
            string dropdownListMethodName = null)
        {
            FieldName = fieldName;
            DisplayTitle = displayTitle;
            DefaultValue = defaultValue ?? "";
            ForceChoice = forceChoice;
            GetOptionsMethodName = getOptionsMethodName ?? dropdownListMethodName;
            DisplayInline = displayInline;
        }

        public override object GetDefaultValue() => DefaultValue;
    }

    /// <summary>
    /// A field of a choice that shows (and takes its default from) the display a parent group
    /// declares under MirroredFieldName.
    /// </summary>
    public class FieldMirrorDisplayAttribute : FieldDisplayAttribute
    {
        public string MirroredFieldName { get; }

        public FieldMirrorDisplayAttribute(string fieldName, string mirroredFieldName, string displayTitle)
        {
            FieldName = fieldName;
            MirroredFieldName = mirroredFieldName;
            DisplayTitle = displayTitle;
        }

        public override object GetDefaultValue() => null;
    }

    #endregion

    #region Property markers

    /// <summary>Marks a property stored under the key of a field display of its class.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DisplayInputFieldAttribute : Attribute
    {
        public string FieldName { get; }
        public DisplayInputFieldAttribute(string fieldName) { FieldName = fieldName; }
    }

    /// <summary>
    /// Marks a string property holding the script-context key that may supply the value of the
    /// input field FieldName at run time (empty when the field's own value is used).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DisplayInputFieldKeyAttribute : Attribute
    {
        public string FieldName { get; }
        public DisplayInputFieldKeyAttribute(string fieldName) { FieldName = fieldName; }
    }

    /// <summary>Marks a property a stage writes when it finishes, read out under its key.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class OutputFieldAttribute : Attribute
    {
        public string FieldName { get; }
        public OutputFieldAttribute(string fieldName) { FieldName = fieldName; }
    }

    /// <summary>Marks a string property holding the script-context key an output field is written to.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DisplayOutputFieldKeyAttribute : Attribute
    {
        public string FieldName { get; }
        public DisplayOutputFieldKeyAttribute(string fieldName) { FieldName = fieldName; }
    }

    /// <summary>A property that holds one of the listed property-group classes.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class AppendSelectionAttribute : Attribute
    {
        public IReadOnlyList<Type> ChoiceTypes { get; }
        public AppendSelectionAttribute(params Type[] choiceTypes) { ChoiceTypes = choiceTypes ?? Array.Empty<Type>(); }
    }

    /// <summary>A list property whose items are any of the listed property-group classes.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class AppendAdditionAttribute : Attribute
    {
        public IReadOnlyList<Type> ChoiceTypes { get; }
        public AppendAdditionAttribute(params Type[] choiceTypes) { ChoiceTypes = choiceTypes ?? Array.Empty<Type>(); }
    }

    /// <summary>A list of property groups, stored as a JSON array under FieldName.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PropertyGroupListAttribute : Attribute
    {
        public string FieldName { get; }
        public bool AutoInitialize { get; }
        public PropertyGroupListAttribute(string fieldName, bool autoInitialize = true)
        {
            FieldName = fieldName;
            AutoInitialize = autoInitialize;
        }
    }

    /// <summary>A single nested property group of a fixed class, stored under PropertyName.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DisplayPropertyGroupInlineAttribute : Attribute
    {
        public string PropertyName { get; }
        public string PropertyGroupTitle { get; }
        public DisplayPropertyGroupInlineAttribute(string propertyName, string propertyGroupTitle = "")
        {
            PropertyName = propertyName;
            PropertyGroupTitle = propertyGroupTitle;
        }
    }

    /// <summary>Moves a property in the editor's order (and in the written JSON).</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class OverrideDefaultOrderingAttribute : Attribute
    {
        public int Order { get; }
        public OverrideDefaultOrderingAttribute(int order) { Order = order; }
    }

    /// <summary>Stops the search for script-context keys from descending into this property.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class KeySearchTerminatorAttribute : Attribute { }

    #endregion

    #region Titles

    public enum ChoiceRenderingModifier
    {
        Normal = 0,
        None,
        CHOICENORENDER,
        SHOW_CONTENTS
    }

    /// <summary>
    /// Names a selectable property-group class: Title for the editor and Category (the
    /// serialization key a JSON "Type" names; the class name when empty).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class PropertyChoiceTitleAttribute : Attribute
    {
        public string Title { get; }
        public string SerializationString { get; }
        public ChoiceRenderingModifier RenderingModifier { get; }

        public PropertyChoiceTitleAttribute(string title, string category = "", ChoiceRenderingModifier renderingModifier = ChoiceRenderingModifier.Normal)
        {
            Title = title;
            SerializationString = category;
            RenderingModifier = renderingModifier;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class PropertyChoiceInfoAttribute : Attribute
    {
        public string Info { get; }
        public PropertyChoiceInfoAttribute(string info) { Info = info; }
    }

    /// <summary>
    /// The editor title of a group slot; on a property, PropertyName (when not empty) is the JSON
    /// key the property is stored under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PropertyGroupTitleAttribute : Attribute
    {
        public string Title { get; }
        public string PropertyName { get; }
        public PropertyGroupTitleAttribute(string propertyGroupTitle, string propertyName = "")
        {
            Title = propertyGroupTitle;
            PropertyName = propertyName;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PropertyGroupInfoAttribute : Attribute
    {
        public string Info { get; }
        public PropertyGroupInfoAttribute(string info) { Info = info; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PropertyGroupItemTitleAttribute : Attribute
    {
        public string Title { get; }
        public PropertyGroupItemTitleAttribute(string title = "") { Title = title; }
    }

    #endregion
}
