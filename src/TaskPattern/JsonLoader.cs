using UnityEngine;

namespace TaskPattern
{
    /// <summary>
    /// Reads a task's dataset JSON into its serializable wrapper (Unity's field rules). No text
    /// gives null, which the data sources take as "no trials".
    /// </summary>
    public static class JsonLoader
    {
        public static T LoadJson<T>(string json) where T : class
        {
            return JsonUtility.FromJson<T>(json);
        }
    }
}
