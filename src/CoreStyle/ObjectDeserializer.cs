/*
 * Creates or locates the GameObject for one entry of a style JSON tree under a parent transform.
 * Deserialize tries a prefab first, named by a "Prefab" entry in the first element of the JSON
 * array. Failing that, it builds an empty object or, inside a prefab, finds the existing child of
 * that name. Prefabs come from the resource set's prefab provider or, when there is none, from
 * Resources.
 */
using LightJson;
using UnityEngine;

namespace CoreStyle
{
    public class ObjectDeserializer
    {
        CoreResourceSet _resourceSet;
        public ObjectDeserializer(CoreResourceSet resourceSet)
        {
            _resourceSet = resourceSet;
        }

        public GameObject Deserialize(string targetName, JsonValue json, Transform parent, bool isPartOfPrefab, out bool createdIsPrefab)
        {
            // Set before the attempt because an out parameter must be assigned; it is cleared
            // below when no prefab was instantiated.
            createdIsPrefab = true;
            if (TryInstantiatePrefab(targetName, json, parent, out GameObject gameObject))
                return gameObject;

			createdIsPrefab = false;
            string cleanTargetName = CleanTargetName(targetName);
            // Outside a prefab a new empty object is made; inside one, the object must already
            // exist as a direct child of parent with the cleaned name.
            if (!isPartOfPrefab)
                return CreateEmptyGameObject(cleanTargetName, parent);

            Transform t = parent.Find(cleanTargetName);
            if (t == null)
            {
                Debug.LogError("ObjectDeserializer.Deserialize - prefab object not found: " + cleanTargetName + ", in " + parent.name + "\n");
                return null;
            }

            return t.gameObject;
        }

        private bool TryInstantiatePrefab(string targetName, JsonValue json, Transform parent, out GameObject go)
        {
            go = null;

			// Only a non-empty array is treated as a possible prefab; its first element must be an
			// object carrying a "Prefab" object with a prefabName.
			JsonArray jsonArray = json.AsJsonArray;
			if (jsonArray == null)
				return false;
			if (jsonArray.Count == 0)
				return false;

			JsonValue jsonValue = json.AsJsonArray[0];
			JsonValue jsonValue2 = jsonValue.AsJsonObject["Prefab"];
			JsonObject prefabJsonObject = jsonValue2.AsJsonObject;

			if (prefabJsonObject == null)
				return false;

            jsonValue = prefabJsonObject["prefabName"];
			GameObject prefab = GetPrefab(jsonValue.AsString);
			if (prefab == null)
				return false;

            // The clone is parented at creation and renamed to the cleaned name, which drops
            // Unity's "(Clone)" suffix.
            go = UnityEngine.Object.Instantiate(prefab, parent);
            go.name = CleanTargetName(targetName);
            return true;
        }

        private GameObject GetPrefab(string prefabName)
        {
            GameObject gameObject = null;
            CorePrefabProvider prefabProvider = _resourceSet.PrefabProvider();
            // When a prefab provider is set, its result is returned as is, even when null or not a
            // GameObject; the Resources folder is only tried when there is no provider.
            if (prefabProvider != null)
            {
                return prefabProvider.GetResource(prefabName) as GameObject;
            }

            gameObject = Resources.Load<UnityEngine.GameObject>("Prefabs/Skinning/" + prefabName);

            if (gameObject == null)
            {
                Debug.LogError("StyledRoot.GetPrefab - Prefab not found: " + prefabName + "\n");
                return null;
            }

            return gameObject;
        }


        private string CleanTargetName(string targetName)
        {
            // Cuts at the last dash: "Button-2" becomes "Button" and "a-b-c" becomes "a-b"; a name
            // without a dash is unchanged.
            int firstDash = targetName.LastIndexOf("-");
            if (firstDash > -1)
                return targetName.Substring(0, firstDash);

            return targetName;
        }

        private GameObject CreateEmptyGameObject(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            // SetParent keeps world position by default, so the local values are reset afterwards
            // to place the object at the parent's origin with unit scale.
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            return go;
        }
    }
}
