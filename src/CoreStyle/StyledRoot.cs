/*
 * Builds a UI hierarchy from JSON supplied by a resource set, fills it with content and styles it,
 * and can also write the current hierarchy back to JSON. BuildAndApply runs the steps in order.
 * BuildFromJson creates objects and components under this transform, ApplyBase calls each
 * StyledContainer's hook, and ApplyContent fills shared images, images, texts, indexed texts and
 * audio from the resource set's providers. ApplyStyle then hands the style set to every
 * ICoreStyledRef. The resource set comes from resourceSetProvider, which SelectResourceProvider
 * can swap. GenerateJson walks the scene depth-first, numbering nodes with objIndex, in the layout
 * RenderJson reads back.
 */
using UnityEngine;
using LightJson;
using System.Collections.Generic;
using LightJson.Serialization;
using TMPro;
using CoreSkin;
using UnityEngine.Serialization;

namespace CoreStyle {

    public class StyledRoot : MonoBehaviour, ICoreStyleSource {

        /// <summary>
        /// Each value is used as an index into resourceSetProviders, so the list order must match
        /// these numbers.
        /// </summary>
        public enum ResourceProviderType {
            Default = 0,
            Adhd = 1,
            AdhdNew = 2,
        }

        /// <summary>
        /// The provider ResourceSet reads from; SelectResourceProvider replaces it with an entry of
        /// resourceSetProviders.
        /// </summary>
        [SerializeField] protected CoreResourceSetProvider resourceSetProvider;
        [SerializeField] protected List<CoreResourceSetProvider> resourceSetProviders;
        public string resourceSetId;
        /// <summary>
        /// Empty, null or "default" selects the resource set's default image provider; any other
        /// value is looked up by id.
        /// </summary>
        public string imageSetProviderId;
        /// <summary>
        /// When set, every ImageSetImage gets this image together with fitterOptions instead of
        /// provider content.
        /// </summary>
        public Downloadable.DownloadableImageFile troImageOverride;
        public CoreTro.ImageFitterOptions fitterOptions;

        /// <summary>
        /// A component's imageIndex picks an entry. Item1 is passed to each SharedImageSetImage
        /// along with its sprite, and Item2 is the asset name loaded from sharedImagesBundle.
        /// </summary>
        public List<(string, string)> sharedImageData;
        public Downloadable.DownloadableAssetBundle sharedImagesBundle;

        /// <summary>
        /// Not cached: every call asks the provider again with resourceSetId, and the content and
        /// build methods call it several times.
        /// </summary>
        public CoreResourceSet ResourceSet() {
            return resourceSetProvider.GetResourceSet(resourceSetId);
        }

        protected ComponentDeserializer _componentDeserializer;
        protected ComponentSerializer _componentSerializer;
        protected ObjectDeserializer _objectDeserializer;

        /// <summary>
        /// The three factory methods are virtual so subclasses can supply their own serializers.
        /// They run at the start of GenerateJson and BuildFromJson, not when the component is
        /// created.
        /// </summary>
        protected virtual void SetComponentSerializer() {
            _componentSerializer = new ComponentSerializer();
        }

        protected virtual void SetComponentDeserializer() {
            _componentDeserializer = new ComponentDeserializer();
        }

        protected virtual void SetObjectDeserializer(CoreResourceSet resourceSet) {
            _objectDeserializer = new ObjectDeserializer(resourceSet);
        }

        public void SelectResourceProvider(ResourceProviderType resourceProviderType) {
            // Out-of-range values are ignored and keep the current provider. For example, AdhdNew
            // (2) needs at least three entries in the list.
            if ((int)resourceProviderType >= 0 && (int)resourceProviderType < resourceSetProviders.Count) {
                resourceSetProvider = resourceSetProviders[(int)resourceProviderType];
            }
        }

        /// <summary>
        /// Objects must exist before the later passes can find them, and styling runs last, after
        /// base setup and content.
        /// </summary>
        public void BuildAndApply() {
            BuildFromJson();
            ApplyBase();
            ApplyContent();
            ApplyStyle();
        }


        public void ApplyBase() {
            // GetComponentsInChildren without includeInactive covers this object and its active
            // descendants only, here and in every other pass below.
            StyledContainer[] styledContainers = this.gameObject.GetComponentsInChildren<StyledContainer>();
            foreach(StyledContainer container in styledContainers) {
                container.ApplyBase();
            }
        }

        public void ApplyStyle() {
            CoreStyleSet styleSet = this.ResourceSet().StyleSet();
            // The selector passed is null; the implementations shown pick their style by their own
            // Selector property.
            ICoreStyledRef[] styledRefs = this.gameObject.GetComponentsInChildren<ICoreStyledRef>();
            foreach (ICoreStyledRef styledRef in styledRefs) {
                styledRef.ApplyStyle(styleSet, null);
            }
        }

        public void ApplyContent() {
            // Shared images are applied before the provider-based images.
            ApplySharedImageContent();
            ApplyImageContent();
            ApplyTextContent();
            ApplyTextByIndexContent();
            ApplyAudioContent();
        }

        private void ApplyImageContent() {
            // An override skips the image providers entirely for this pass.
            if(troImageOverride != null) {
                ImageSetImage[] imageContainters = this.gameObject.GetComponentsInChildren<ImageSetImage>();
                foreach(ImageSetImage imageContainer in imageContainters) {
                    imageContainer.ApplyImageOverride(troImageOverride, fitterOptions);
                }
                return;
            }
            if(string.IsNullOrEmpty(imageSetProviderId) || imageSetProviderId == "default") {
                CoreImageProvider imageProvider = this.ResourceSet().imageProvider;
                ImageSetImage[] imageContainters = this.gameObject.GetComponentsInChildren<ImageSetImage>();
                foreach(ImageSetImage imageContainer in imageContainters) {
                    imageContainer.ApplyContent(imageProvider);
                }
            }
            else {
                // Additional Image Providers for unique requirements like correct response cards
                this.ResourceSet().InitializeImageProviderList();
                // Both provider collections are initialized on every call, before the id is looked
                // up.
                this.ResourceSet().InitializeImageProviderDictionary();
                CoreImageProvider imageSetImageProvider = null;
                if(this.ResourceSet().imageProviderDictionary.ContainsKey(imageSetProviderId)) {
                    imageSetImageProvider = this.ResourceSet().imageProviderDictionary[imageSetProviderId];
                }
                else {
                    // An unknown id is logged and the default provider is used, so images still
                    // receive content.
                    Debug.LogError("No Image Set Provider Id Found for: " + imageSetProviderId + ". Switching to default.");
                    imageSetImageProvider = this.ResourceSet().imageProvider;
                }

                ImageSetImage[] imageContainters = this.gameObject.GetComponentsInChildren<ImageSetImage>();
                foreach(ImageSetImage imageContainer in imageContainters) {
                    imageContainer.ApplyContent(imageSetImageProvider);
                }
            }
        }

        private void ApplySharedImageContent() {
            // Nothing happens without a bundle or without entries.
            if (sharedImagesBundle == null || sharedImageData == null || sharedImageData.Count == 0) {
                return;
            }

            // If the bundle fails to load, the error is logged and no shared image is set; the
            // release in the finally below is not reached in that case.
            if (!sharedImagesBundle.LoadBundle()) {
                Debug.LogError("Failed to load shared images bundle: " + sharedImagesBundle.DownloadURL + " at " + sharedImagesBundle.DownloadPath);
                return;
            }

            try {
                SharedImageSetImage[] sharedImageContainers = this.gameObject.GetComponentsInChildren<SharedImageSetImage>();
                // Caches sprites by index so each asset is loaded once per call. Two components
                // with imageIndex 1 cause one LoadAsset and share the sprite.
                Dictionary<int, Sprite> imageIndexToSprite = new Dictionary<int, Sprite>();

                foreach (SharedImageSetImage imageContainer in sharedImageContainers) {
                    var imageIndex = imageContainer.imageIndex;
                    // Valid indices run from 0 to Count - 1. With three entries, index 3 is logged
                    // and that component is skipped while the rest continue.
                    if (imageIndex < 0 || imageIndex >= sharedImageData.Count) {
                        Debug.LogError(string.Format("SharedImageSetImage component has invalid index: {0} for shared image data count: {1}", imageIndex, sharedImageData.Count));
                        continue;
                    }

                    if (!imageIndexToSprite.TryGetValue(imageIndex, out var sprite)) {
                        sprite = sharedImagesBundle.LoadAsset<Sprite>(sharedImageData[imageIndex].Item2);
                        imageIndexToSprite[imageIndex] = sprite;
                    }

                    imageContainer.ApplyContent(sharedImageData[imageIndex].Item1, sprite);
                }
            } finally {
                // Runs even if a component throws, so after a successful load the bundle is always
                // released.
                sharedImagesBundle.ReleaseBundle(false);
            }
        }

        private void ApplyTextContent() {
            CoreTextValueProvider textValueProvider = this.ResourceSet().textValueProvider;

            CoreStyledTextValue[] textContainers = this.gameObject.GetComponentsInChildren<CoreStyledTextValue>();
            foreach(CoreStyledTextValue textContainer in textContainers) {
                textContainer.ApplyContent(textValueProvider);
            }
        }

        /// <summary>
        /// Uses the same text provider as ApplyTextContent, for CoreStyledTextValueByIndex
        /// components.
        /// </summary>
        private void ApplyTextByIndexContent() {
            CoreTextValueProvider textValueProvider = this.ResourceSet().textValueProvider;

            CoreStyledTextValueByIndex[] textContainers = this.gameObject.GetComponentsInChildren<CoreStyledTextValueByIndex>();
            foreach(CoreStyledTextValueByIndex textContainer in textContainers) {
                textContainer.ApplyContent(textValueProvider);
            }
        }

        private void ApplyAudioContent() {
            CoreAudioProvider audioProvider = this.ResourceSet().audioProvider;

            AudioSetAudio[] audioContainers = this.gameObject.GetComponentsInChildren<AudioSetAudio>();
            foreach(AudioSetAudio audioContainer in audioContainers) {
                Debug.Log("applyaudiocontent");
                audioContainer.ApplyContent(audioProvider);
            }
        }

        public void BuildFromJson() {
            // Deserializers are recreated on each build, and the object deserializer gets the
            // current resource set.
            SetComponentDeserializer();
            SetObjectDeserializer(ResourceSet());
            string serializedJson = ResourceSet().RootJson();
            // The root JSON must parse to an object; its top-level node keys become objects under
            // this transform.
            JsonValue jsonValue = JsonReader.Parse(serializedJson);
            JsonObject json = jsonValue.AsJsonObject;
            RenderJson("", json, this.transform);
        }

        /// <summary>
        /// Handles one node. "props" sets the prefab flag, "components" creates the object, and any
        /// other key is a child node named by that key and rendered recursively.
        /// </summary>
        private void RenderJson(string targetName, JsonObject json, Transform parent) {
            Transform thisObj = null;
            bool isPartOfPrefab = false;
            // Order matters here and relies on the JsonObject's enumeration order. Props must come
            // before components for the flag to reach AddObject, and children listed before
            // components attach to the parent rather than the new object. GenerateJson adds props,
            // components, then children. For example, "Panel-0" holding props, components and
            // "Label-1" creates Panel-0 under the parent and Label-1 under Panel-0.
            foreach (KeyValuePair<string, JsonValue> pair in json) {
                if (pair.Key == "props") {
                    // get props
                    JsonValue propsValue = pair.Value;
                    // The flag applies to this node's own object and is not passed down to child
                    // nodes.
                    JsonValue isPartOfPrefabValue = propsValue.AsJsonObject["isPartOfPrefab"];
                    isPartOfPrefab = isPartOfPrefabValue.AsBoolean;
                }
                else if(pair.Key == "components") {
                    // Add obj to scene
                    thisObj = AddObject(targetName, pair.Value, parent, isPartOfPrefab);
                }
                else {
                    // Recursively parse parent json
                    RenderJson(pair.Key, (JsonObject)pair.Value, thisObj == null ? parent : thisObj);
                }
            }
        }

        /// <summary>
        /// Creates the GameObject through the object deserializer, then adds each component entry
        /// to it. The deserializer's hasComponents flag is passed on as the component
        /// deserializer's prefab argument.
        /// </summary>
        private Transform AddObject(string targetName, JsonValue json, Transform parent, bool isPartOfPrefab) {
            // Deserialize object and attach to parent
            var obj = _objectDeserializer.Deserialize(targetName, json, parent, isPartOfPrefab, out bool hasComponents);
            // Add components incl default props from Json
            if (json.AsJsonArray is { } components && components.Count > 0) {
                foreach (JsonValue comp in components) {
                    var compJson = comp.AsJsonObject;
                    DeserializeObjectComponents(obj, compJson, hasComponents);
                }
            }

            return obj.transform;
        }

        private void DeserializeObjectComponents(GameObject target, JsonObject json, bool isPrefab = false) {
            _componentDeserializer.Deserialize(target, json, isPrefab);
        }

        public string GenerateJson() {
            // Resets the node counter so numbering starts at 0 on every export; the root object
            // itself is visited first and takes index 0 if emitted.
            SetComponentSerializer();
            objIndex = -1;
            JsonObject root = new JsonObject();
            VisitAllStyled(root, this.gameObject);
            return root.ToString();
        }

        /// <summary>
        /// Depth-first. An object is emitted only if it is active in the hierarchy and has an
        /// ICoreStyled component. Children of a skipped object are still visited and attach to the
        /// nearest emitted ancestor. Objects under an inactive parent are never active in the
        /// hierarchy, so they emit nothing. Everything below an object that holds a prefab is
        /// marked part of that prefab.
        /// </summary>
        private void VisitAllStyled(JsonObject toJson, GameObject obj, bool isPartOfPrefab = false) {
            JsonObject components = null;
            // Ignore objects that arent visible or do not have styled components
            if (obj.activeInHierarchy && obj.GetComponents<ICoreStyled>().Length > 0) {
                // The counter is shared across the whole walk, so names stay unique even for equal
                // object names. Two children named Item under Panel-0 become Item-1 and Item-2.
                objIndex += 1;
                components = new JsonObject();
                toJson[CreateNodeName(obj.name, objIndex)] = components;
                // Props are written with the flag inherited from above, before this object's own
                // prefab status is known.
                components["props"] = new JsonObject() {
                    {"isPartOfPrefab", isPartOfPrefab}
                };

                // Add the components array to the current object
                JsonArray componentsArray = new JsonArray();
                components["components"] = componentsArray;

                // A null result leaves this node's components array empty.
                JsonObject componentJson = _componentSerializer.SerializeToJson(obj, "", isPartOfPrefab);
                if(componentJson != null) {
                    // A non-null Prefab entry marks every descendant of this object as part of a
                    // prefab. Since the flag is a parameter, siblings are not affected.
                    if (!componentJson["Prefab"].IsNull) isPartOfPrefab = true;
                    componentsArray.Add(componentJson);
                }
            }

            foreach (Transform child in obj.transform) {
                // Children of a skipped object are written into the skipped object's parent node.
                JsonObject childRoot = components == null ? toJson : components;
                VisitAllStyled(childRoot, child.gameObject, isPartOfPrefab);
            }
        }

        private string CreateNodeName(string baseName, int index) =>
            $"{baseName}-{index}";

        /// <summary>
        /// Running counter shared by the recursive calls of VisitAllStyled; only GenerateJson
        /// resets it.
        /// </summary>
        private int objIndex = -1;

    }
}
