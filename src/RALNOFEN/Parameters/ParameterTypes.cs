using System;
using System.Collections.Generic;
using RALNOFEN.Scripting;

namespace RALNOFEN.Parameters
{
    /// <summary>One choice of a dropdown: the stored int value and the name shown for it.</summary>
    public class ValueNamePair
    {
        public int value;
        public string name;

        public ValueNamePair(int value, string name)
        {
            this.value = value;
            this.name = name;
        }

        public ValueNamePair(System.Enum value, string name)
            : this(System.Convert.ToInt32(value), name)
        {
        }
    }

    /// <summary>
    /// The script-context variables the stages of a battery declare and need, collected stage by
    /// stage: a variable read before any stage sets it stays in unsatisfiedVariables.
    /// </summary>
    public class InputRectificationContainer
    {
        public readonly List<string> unsatisfiedVariables = new List<string>();
        public readonly Dictionary<string, KeyInfo> typeMapping = new Dictionary<string, KeyInfo>();
    }
}

namespace RALNOFEN.Parameters.Exceptions
{
    /// <summary>A script-context key used with two different value types.</summary>
    public class KeyMismatchException : Exception
    {
        public string Key { get; }
        public string Source { get; }
        public Type NewType { get; }
        public Type ExistingType { get; }

        public KeyMismatchException(string key, string source, Type newType, Type existingType, string message)
            : base(message)
        {
            Key = key;
            Source = source;
            NewType = newType;
            ExistingType = existingType;
        }
    }

    /// <summary>A property group whose settings cannot be put together; GroupPath says which one.</summary>
    public class ParameterizedCompositionException : Exception
    {
        public string GroupPath { get; }

        public ParameterizedCompositionException(string message, string groupPath)
            : base(message)
        {
            GroupPath = groupPath;
        }
    }
}
