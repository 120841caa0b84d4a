using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LightJson;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Builds battery stages (and battery configurations, task configurations) from their JSON
    /// through the property-group reader: the "Type" key names the class among every class of
    /// that kind by its PropertyChoiceTitle key.
    /// </summary>
    public static class StageReader
    {
        private static readonly Dictionary<Type, List<Type>> choices = new Dictionary<Type, List<Type>>();

        /// <summary>
        /// Null when no class of that kind has the key.
        /// </summary>
        public static T Read<T>(JsonObject data, IPropertyGroup parent = null) where T : class, IPropertyGroup
        {
            string key = data["Type"].AsString;
            List<Type> types = GetChoices(typeof(T));
            if (PropertyGroupExtensions.FindChoice(types, key) == null)
            {
                return null;
            }
            return (T)PropertyGroupExtensions.DeserializeChoice(types, data, parent);
        }

        /// <summary>
        /// Every class (in the loaded assemblies) that can stand for the base type.
        /// </summary>
        public static List<Type> GetChoices(Type baseType)
        {
            if (!choices.TryGetValue(baseType, out var types))
            {
                types = new List<Type>();
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] assemblyTypes;
                    try { assemblyTypes = assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { assemblyTypes = e.Types.Where(x => x != null).ToArray(); }

                    types.AddRange(assemblyTypes.Where(x => !x.IsAbstract && !x.IsInterface && baseType.IsAssignableFrom(x) && (baseType != typeof(IPropertyGroup) ||
                        x.IsDefined(typeof(PropertyChoiceTitleAttribute), false))));
                }
                choices[baseType] = types;
            }
            return types;
        }
    }
}
