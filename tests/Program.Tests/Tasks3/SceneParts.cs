using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Program.Tests.Tasks3
{
    /// <summary>
    /// What a task's prefabs hold below the depth the scene stand-in fills: for each component
    /// under a root, an empty text, image or mixer field gets one, as the prefab would have it.
    /// </summary>
    internal static class SceneParts
    {
        public static void FillMissing(GameObject root)
        {
            foreach (MonoBehaviour component in root.GetComponentsInChildren<MonoBehaviour>(true).ToList())
            {
                for (var type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!(field.IsPublic || field.IsDefined(typeof(SerializeField), false))) continue;
                        object value = field.GetValue(component);
                        if (value is Object o && o != null) continue;
                        if (field.FieldType == typeof(AudioMixer))
                            field.SetValue(component, new AudioMixer());
                        else if (field.FieldType == typeof(TMP_Text) || field.FieldType == typeof(Image))
                        {
                            var child = new GameObject(field.Name);
                            child.transform.SetParent(component.transform, false);
                            field.SetValue(component, field.FieldType == typeof(Image) ? (Component)child.AddComponent<Image>() : child.AddComponent<TextMeshProUGUI>());
                        }
                    }
                }
            }
        }
    }
}
