using System;
using UnityEngine;

namespace DorbeDex.Garrerix.Attributes
{
    /// <summary>Shows a [Flags] enum field in the inspector as a set of flags.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumFlagsAttribute : PropertyAttribute
    {
    }

    /// <summary>Shows a numeric property in the inspector, which draws only fields otherwise.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ShowNumberPropertyAttribute : PropertyAttribute
    {
    }
}
