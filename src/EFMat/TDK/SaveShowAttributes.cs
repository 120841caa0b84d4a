using System;

namespace TDK
{
    /// <summary>Marks a config field that is saved with the asset.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class SaveAttribute : Attribute
    {
    }

    /// <summary>Marks a config field that the editor shows.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ShowAttribute : Attribute
    {
    }
}
