using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaskPattern
{
    /// <summary>
    /// Turns key names from settings into KeyCodes.
    /// </summary>
    public static class GeneralResponseKeyboardUtils
    {
        /// <summary>
        /// A KeyCode name ("LeftArrow", "Space"), case-insensitive; a single letter or digit also
        /// works ("a" gives A, "1" gives Alpha1). Anything else gives KeyCode.None.
        /// </summary>
        public static KeyCode ParseToKeyCode(string key)
        {
            if (string.IsNullOrWhiteSpace(key)) { return KeyCode.None; }
            key = key.Trim();

            if (key.Length == 1 && char.IsDigit(key[0]))
            {
                key = "Alpha" + key;
            }

            if (Enum.TryParse(key, true, out KeyCode keyCode) && Enum.IsDefined(typeof(KeyCode), keyCode))
            {
                return keyCode;
            }

            Debug.LogWarning("[GeneralResponseKeyboardUtils] Unknown key: " + key);
            return KeyCode.None;
        }

        /// <summary>
        /// A list separated by commas, e.g. "LeftArrow, RightArrow", in order; empty entries are
        /// skipped.
        /// </summary>
        public static List<KeyCode> ParseToKeyCodeList(string keyList)
        {
            var keys = new List<KeyCode>();
            if (string.IsNullOrEmpty(keyList)) { return keys; }

            foreach (var entry in keyList.Split(','))
            {
                if (string.IsNullOrWhiteSpace(entry)) { continue; }
                keys.Add(ParseToKeyCode(entry));
            }

            return keys;
        }
    }
}
