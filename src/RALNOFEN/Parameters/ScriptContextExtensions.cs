using System.Linq;
using System.Reflection;
using RALNOFEN.Parameters.Exceptions;
using RALNOFEN.Scripting;

namespace RALNOFEN.Parameters
{
    /// <summary>
    /// Links the [DisplayInputFieldKey] and [OutputField]/[DisplayOutputFieldKey] properties of
    /// property groups with the battery's script context.
    /// </summary>
    public static class ScriptContextExtensions
    {
        private static PropertyInfo FindField<T>(System.Type type, string fieldName) where T : System.Attribute =>
            PropertyGroupExtensions.GetProperties(type).Concat(type.GetProperties())
                .FirstOrDefault(p => p.GetCustomAttributes(typeof(T), true).Any(a =>
                    (a as DisplayInputFieldAttribute)?.FieldName == fieldName || (a as OutputFieldAttribute)?.FieldName == fieldName));

        /// <summary>
        /// Adds the keys this group (and the groups under it, up to a [KeySearchTerminator]) reads
        /// its input fields from to the needed variables, and removes its output keys from them,
        /// recording each key's type. A key already mapped to another type throws
        /// KeyMismatchException.
        /// </summary>
        public static void ExtractVariables(this IPropertyGroup group, InputRectificationContainer rectifier)
        {
            foreach (PropertyInfo property in PropertyGroupExtensions.GetProperties(group.GetType()))
            {
                string key = property.GetValue(group) as string;
                if (string.IsNullOrEmpty(key))
                {
                    continue;
                }

                if (property.GetCustomAttribute<DisplayInputFieldKeyAttribute>(true) is { } input)
                {
                    PropertyInfo field = FindField<DisplayInputFieldAttribute>(group.GetType(), input.FieldName);
                    if (!rectifier.unsatisfiedVariables.Contains(key))
                    {
                        rectifier.unsatisfiedVariables.Add(key);
                    }

                    Map(rectifier, key, field?.PropertyType ?? typeof(string), group);
                }
                else if (property.GetCustomAttribute<DisplayOutputFieldKeyAttribute>(true) is { } output)
                {
                    PropertyInfo field = FindField<OutputFieldAttribute>(group.GetType(), output.FieldName);
                    Map(rectifier, key, field?.PropertyType ?? typeof(string), group);
                    rectifier.unsatisfiedVariables.Remove(key);
                }
            }

            foreach (IPropertyGroup child in group.GetAllPropertyGroups(stopAtTerminators: true))
            {
                child.ExtractVariables(rectifier);
            }
        }

        private static void Map(InputRectificationContainer rectifier, string key, System.Type type, IPropertyGroup group)
        {
            if (rectifier.typeMapping.TryGetValue(key, out KeyInfo existing))
            {
                if (existing.valueType != type)
                {
                    throw new KeyMismatchException(key, group.GetGroupPath(), type, existing.valueType,
                        $"Variable {key} of type {type.Name} mismatched existing variable of type {existing.valueType.Name}");
                }
            }
            else
            {
                rectifier.typeMapping.Add(key, new KeyInfo(key, type));
            }
        }

        /// <summary>
        /// Sets each input field that has a key from the value the context holds under that key
        /// (fields whose key is empty or unset keep their own value), in this group and the groups
        /// under it.
        /// </summary>
        public static void InitializeParameters(this IPropertyGroup group, GlobalRuntimeContext context)
        {
            foreach (PropertyInfo property in PropertyGroupExtensions.GetProperties(group.GetType()))
            {
                if (property.GetCustomAttribute<DisplayInputFieldKeyAttribute>(true) is { } input &&
                    property.GetValue(group) is string key && context.VariableExists(key))
                {
                    PropertyInfo field = FindField<DisplayInputFieldAttribute>(group.GetType(), input.FieldName);
                    field?.SetValue(group, context.GetExistingValue(key, field.PropertyType));
                }
            }

            foreach (IPropertyGroup child in group.GetAllPropertyGroups(stopAtTerminators: true))
            {
                child.InitializeParameters(context);
            }
        }

        /// <summary>
        /// Writes each [OutputField] whose [DisplayOutputFieldKey] is set into the context under
        /// that key, for this group and the groups under it.
        /// </summary>
        public static void PopulateScriptContextOutputs(this IPropertyGroup group, GlobalRuntimeContext context)
        {
            foreach (PropertyInfo property in PropertyGroupExtensions.GetProperties(group.GetType()))
            {
                if (property.GetCustomAttribute<DisplayOutputFieldKeyAttribute>(true) is { } output &&
                    property.GetValue(group) is string key && !string.IsNullOrEmpty(key))
                {
                    PropertyInfo field = FindField<OutputFieldAttribute>(group.GetType(), output.FieldName);
                    if (field != null)
                    {
                        context.DeclareVariable(key, field.PropertyType, field.GetValue(group));
                    }
                }
            }

            foreach (IPropertyGroup child in group.GetAllPropertyGroups(stopAtTerminators: true))
            {
                child.PopulateScriptContextOutputs(context);
            }
        }
    }
}
