using LightJson;

namespace RALNOFEN.Parameters
{
    /// <summary>
    /// A configurable object whose settings the editor shows and the JSON of batteries and
    /// assessments holds, as the attributes of its class and properties describe.
    /// </summary>
    public interface IPropertyGroup
    {
        IPropertyGroup GetParent();
        void SetParent(IPropertyGroup parent);
    }

    /// <summary>
    /// The usual property-group base: keeps its parent, and reads and writes its settings through
    /// PropertyGroupExtensions.
    /// </summary>
    public abstract class CommonPropertyGroup : IPropertyGroup
    {
        private IPropertyGroup parent;

        public IPropertyGroup GetParent() => parent;

        public void SetParent(IPropertyGroup parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// The group's title as an item of a list: the value of its [PropertyGroupItemTitle]
        /// property when it has one, else its choice title.
        /// </summary>
        public string ItemTitle
        {
            get
            {
                foreach (System.Reflection.PropertyInfo property in GetType().GetProperties())
                {
                    if (property.IsDefined(typeof(PropertyGroupItemTitleAttribute), true) && property.GetIndexParameters().Length == 0)
                    {
                        return property.GetValue(this)?.ToString();
                    }
                }

                return PropertyGroupExtensions.GetChoiceTitle(GetType());
            }
        }

        /// <summary>
        /// Fills the group from its JSON; keys not in the JSON take the defaults of the class's
        /// display attributes. Overrides may rewrite older JSON first.
        /// </summary>
        public virtual void Deserialize(JsonObject data)
        {
            this.DeserializeContents(data);
        }
    }

    /// <summary>A property group that describes a stimulus.</summary>
    public abstract class StimulusPropertyGroup : CommonPropertyGroup
    {
    }

    /// <summary>A property group holding one value under the key "Value".</summary>
    public abstract class SimpleValueStore<T> : CommonPropertyGroup
    {
        [DisplayInputField("Value")]
        public T Value { get; set; }
    }
}
