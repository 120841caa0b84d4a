/*
 * Groups the providers, JSON sources and style set for one resource set into an editor-created
 * asset, exposing each one through a getter method. Image providers can be many: imageProviders
 * and imageProviderIds are parallel lists that InitializeImageProviderDictionary zips into
 * imageProviderDictionary, keyed by id. InitializeImageProviderList should run first, since the
 * dictionary step may index imageProviders[0].
 */
using System.Collections.Generic;
using UnityEngine;

namespace CoreStyle
{
    [CreateAssetMenu(fileName = "ResourceSet", menuName = "Style Assets/Resource/Resource Set", order = 1)]
    public class CoreResourceSet : ScriptableObject
    {
        public string jsonFilename;
        public CoreImageProvider imageProvider;
        public CoreTextValueProvider textValueProvider;
        public CoreAudioProvider audioProvider;
        public CorePrefabProvider prefabProvider;

        public List<CoreImageProvider> imageProviders;
        /// <summary>
        /// Parallel to imageProviders: the id at index i names the provider at index i.
        /// </summary>
        public List<string> imageProviderIds;

        public string jsonSavePath = "Assets/_Tasks/TutorialTask/Assets/Jsons/";
        public List<string> sharedImageProviderKey;
        /// <summary>
        /// Built at runtime by InitializeImageProviderDictionary, since Unity does not serialize
        /// Dictionary fields.
        /// </summary>
        public Dictionary<string, CoreImageProvider> imageProviderDictionary = new Dictionary<string, CoreImageProvider>();

        public TextAsset rootJson;
        public CoreStyleSet styleSet;

        // methods
        public CoreImageProvider ImageProvider() { return imageProvider; }
        public CoreTextValueProvider TextValueProvider() { return textValueProvider; }
        public CoreAudioProvider CoreAudioProvider() { return audioProvider; }
        public CorePrefabProvider PrefabProvider() { return prefabProvider; }
        public List<CoreImageProvider> ImageProviderList() { return imageProviders; }
        public List<string> ImageProviderIds() { return imageProviderIds; }
        public Dictionary<string, CoreImageProvider> ImageProviderDictionary() { return imageProviderDictionary; }

        public string RootJson() { return rootJson.text; }
        public CoreStyleSet StyleSet() { return styleSet; }

        public void InitializeImageProviderList()
        {
            // An empty list is replaced by one holding the single imageProvider, so index 0 exists
            // for the dictionary step.
            if (imageProviders.Count == 0)
            {
                imageProviders = new List<CoreImageProvider>();
                imageProviders.Add(imageProvider);
            }
        }

        public void InitializeImageProviderDictionary()
        {
            // With no ids, the first provider is registered under "default".
            if (imageProviderIds.Count == 0)
            {
                imageProviderIds = new List<string>();
                imageProviderIds.Add("default");
                imageProviderDictionary.Add(imageProviderIds[0], imageProviders[0]);
                return;
            }

            // Counts that differ, for example two providers and one id, log an error and register
            // only imageProvider as "default"; the now non-empty dictionary then skips the loop
            // below.
            if (imageProviders.Count != imageProviderIds.Count)
            {
                Debug.LogError("ImageSetProviderIds and ImageSetProviders are mismatched. Using default ImageSetProvider");
                imageProviderDictionary.Add("default", imageProvider);
            }

            // Only fills an empty dictionary, so a second call with matching lists adds nothing.
            if (imageProviderDictionary.Count == 0)
            {
                for (int i = 0; i < imageProviders.Count; i++)
                {
                    imageProviderDictionary.Add(imageProviderIds[i], imageProviders[i]);
                }
            }
        }
    }
}
