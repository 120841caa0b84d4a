/*
 * Supplies text values for styled components. GetResource looks an id up in the keyed
 * textValueRefs, while GetText scans the separate strings list for a raw string. Both return null
 * when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CoreStyle
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "TextValueProvider", menuName = "Style Assets/Resource/Text Value Provider", order = 1)]
    public class CoreTextValueProvider : CoreProviderScriptableObject, ICoreResourceProvider
    {
        [HideInInspector]
        public List<KVPDictionaryForSOs<string, string>> strings = new List<KVPDictionaryForSOs<string, string>>();

        [KDictionary.Split(30, 70)]
        public KeyedCoreStyleTextValue textValueRefs;

        public bool logInvalidLookupErrors;
        
        public override object GetResource(string id)
        {
            if (textValueRefs.TryGetValue(id, out CoreStyleTextValue prefabName))
                return prefabName;

            // A miss is only logged when logInvalidLookupErrors is enabled on the asset.
            if (logInvalidLookupErrors)
                Debug.LogError("CoreTextValueProvider.GetResource: No TextValue found for id: " + id);

            return null;
        }

        public string GetText(string id)
        {
            string value = FindString(id);
            if (value != null)
                return value;

            return null;
        }

        
        /// <summary>
        /// Scans the list in order; with duplicate keys the first entry wins.
        /// </summary>
        private string FindString(string id)
        {
            foreach (KVPDictionaryForSOs<string, string> stringItem in strings)
            {
                if (stringItem.key == id)
                    return stringItem.value;
            }

            return null;
        }
    }
}
