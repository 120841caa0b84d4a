using UnityEngine;

namespace NewDalbeVia
{
    /// <summary>
    /// How the symbols of the trial file are drawn: each key (e.g. "L") maps to the text shown for
    /// it (e.g. "&lt;"). A symbol without an entry is shown as it is.
    /// </summary>
    [CreateAssetMenu(fileName = "DalbeVia", menuName = "Assessment Assets/NewMuri/DalbeVia Stimulus Set", order = 1)]
    public class DalbeViaStimulusSet : ScriptableObject
    {
        [System.Serializable]
        public class KeyedSymbols : KDictionary<string, string> {}

        public string key;

        [KDictionary.Split(30, 70)]
        public KeyedSymbols symbols;

        /// <summary>
        /// Replaces each character of text by its symbol, so "LLRLL" can read "&lt;&lt;&gt;&lt;&lt;".
        /// </summary>
        public string GetDisplayText(string text)
        {
            if (string.IsNullOrEmpty(text) || symbols == null) return text;
            if (symbols.ContainsKey(text)) return symbols[text];
            var result = new System.Text.StringBuilder();
            foreach (char c in text)
            {
                string s = c.ToString();
                result.Append(symbols.ContainsKey(s) ? symbols[s] : s);
            }
            return result.ToString();
        }
    }
}
