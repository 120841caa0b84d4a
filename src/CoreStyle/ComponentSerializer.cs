/*
 * Turns a UI GameObject's components into a JSON object in the shape ComponentDeserializer reads
 * back. SerializeToJson writes "id" and "type", then calls one Serialize* method per component
 * kind in a fixed order. Each method looks up its component and writes a keyed entry only if the
 * component is present, except RectTransform, which is always written. Structured data goes
 * through a *Data class and Unity's JsonUtility, then is reparsed with LightJson so it nests as an
 * object rather than a string. The _isPartOfPrefab flag, set at the start of each call, is copied
 * into the viewport, image and text data.
 */
using UnityEngine;
using UnityEngine.UI;
using LightJson;
using LightJson.Serialization;
using TMPro;
using CoreStyle.Components;
using CoreStyle;

namespace CoreStyle
{
    public class ComponentSerializer
	{
		/// <summary>
		/// Per-call state: SerializeToJson sets it before any Serialize* method runs, so it only
		/// has meaning during that call.
		/// </summary>
		protected bool _isPartOfPrefab;

		public JsonObject SerializeToJson(GameObject target, string id, bool isPartOfPrefab = false)
		{
			_isPartOfPrefab = isPartOfPrefab;
			// An object without a RectTransform produces null rather than a partial object.
			if (target.transform as RectTransform == null)
				return null;

			JsonObject jsonObject = new JsonObject();
			jsonObject["id"] = id;
			jsonObject["type"] = GetObjectContainerType(target);

			SerializeRectTransform(target, jsonObject);
			SerializePrefab(target, jsonObject);
			SerializeViewport(target, jsonObject);
			SerializeImage(target, jsonObject);
			SerializeImageSetImage(target, jsonObject);
			SerializeImageFitter(target, jsonObject);
            SerializeSharedImageSetImage(target, jsonObject);
			SerializeText(target, jsonObject);
			SerializeTextValue(target, jsonObject);
			SerializeTextValueByIndex(target, jsonObject);
			SerializeTextOverride(target, jsonObject);
			SerializeColor(target, jsonObject);
			SerializeAudioSource(target, jsonObject);
			SerializeAudioSetAudio(target, jsonObject);
			// Runs last, so a subclass override can add entries or replace any written above.
			SerializeOthers(target, jsonObject);

			return jsonObject;
		}

        /// <summary>
        /// Uses the first StyledContainer on the object; with none, the type is an empty string.
        /// </summary>
        protected virtual string GetObjectContainerType(GameObject target)
        {
            StyledContainer[] containers = target.GetComponents<StyledContainer>();
            if (containers == null || containers.Length == 0)
                return "";

            return containers[0].GetContainerType();
        }

        protected virtual void SerializeOthers(GameObject target, JsonObject jsonObject)
		{
		}

		private void SerializeRectTransform(GameObject target, JsonObject jsonObject)
		{
			string rectTransformData = JsonUtility.ToJson(new RectTransformData(target.transform as RectTransform));
			jsonObject["RectTransform"] = JsonReader.Parse(rectTransformData);
		}

		/// <summary>
		/// Records the CoreStyledPrefab reference, id and name under "Prefab" and returns whether
		/// it did; ObjectDeserializer reads prefabName from this entry to instantiate the prefab.
		/// </summary>
		private bool SerializePrefab(GameObject target, JsonObject jsonObject)
		{
			CoreStyledPrefab coreStyledPrefab = target.GetComponent<CoreStyledPrefab>();

			if (coreStyledPrefab == null)
				return false;

			ComponentInfo info = new ComponentInfo();
			info.prefabRef = coreStyledPrefab;
			info.prefabRefId = coreStyledPrefab.Id;
			info.prefabName = coreStyledPrefab.PrefabName;

			string prefabData = JsonUtility.ToJson(info);
			jsonObject["Prefab"] = JsonReader.Parse(prefabData);

			return true;
		}

		private void SerializeViewport(GameObject target, JsonObject jsonObject)
		{
			var viewport = target.GetComponent<CoreStyledViewport>();

			// Uses Unity's bool conversion, so a destroyed component also counts as absent.
			if (!viewport)
				return;

			// add the default style info
			ComponentInfo info = new ComponentInfo();
	
			// Only the RectTransform and an empty ComponentInfo feed ViewportData; the
			// deserializer applies its min and max back as anchors.
			string viewportData = JsonUtility.ToJson(new ViewportData(target.GetComponent<RectTransform>(), info) { isPartOfPrefab = _isPartOfPrefab} );
			jsonObject["Viewport"] = JsonReader.Parse(viewportData);
		}

		private void SerializeImage(GameObject target, JsonObject jsonObject)
		{
			Image image = target.GetComponent<Image>();
			if (image == null)
				return;
         
            ComponentInfo info = new ComponentInfo();
            info.styleRef = GetImageRef(target);
            // styleRefId falls back to an empty string when neither image ref component exists.
            info.styleRefId = info.styleRef != null ? info.styleRef.Id : "";

            string imageData = JsonUtility.ToJson(new ImageData(image, info) { isPartOfPrefab = _isPartOfPrefab});
			jsonObject["Image"] = JsonReader.Parse(imageData);
		}

        protected ICoreStyledRef GetImageRef(GameObject target)
		{
            // CoreStyledImage takes precedence over CoreStyledSlicedImage when both are present.
            ICoreStyledRef imageRef = target.GetComponent<CoreStyledImage>();
            if (imageRef != null)
				return imageRef;

            imageRef = target.GetComponent<CoreStyledSlicedImage>();
            if (imageRef != null)
                return imageRef;

            return null;
        }

        private void SerializeImageSetImage(GameObject target, JsonObject jsonObject)
		{
			ImageSetImage image = target.GetComponent<ImageSetImage>();
			if (image == null)
				return;

			// The entry key is whatever the component's GetComponentType returns; only the
			// selector is stored.
			jsonObject[image.GetComponentType()] = new JsonObject()
			{
				["selector"] = image.selector
			};
		}

        private void SerializeSharedImageSetImage(GameObject target, JsonObject jsonObject)
        {
            SharedImageSetImage image = target.GetComponent<SharedImageSetImage>();
            if (image == null)
                return;

            jsonObject[image.GetComponentType()] = new JsonObject()
            {
                ["selector"] = image.selector,
				["imageIndex"] = image.imageIndex,
				["preserveAspectRatio"] = image.preserveAspectRatio

            };
        }

        private void SerializeImageFitter(GameObject target, JsonObject jsonObject)
        {
            CoreTro.ImageFitter imageFitter = target.GetComponent<CoreTro.ImageFitter>();
            if (imageFitter == null)
                return;

            // An empty object: the entry's presence alone records the fitter.
            jsonObject[imageFitter.GetComponentType()] = new JsonObject();
        }

        private void SerializeText(GameObject target, JsonObject jsonObject)
		{
			TextMeshProUGUI text = target.GetComponent<TextMeshProUGUI>();
			// Text with a TextValueOverride is skipped here and written by SerializeTextOverride
			// instead, so an object gets one of the two entries, never both.
			if (target.GetComponent<TextValueOverride>() != null)
				return;

			if (text == null)
				return;

			ComponentInfo info = new ComponentInfo();
			info.styleRef = GetTextRef(target);

			string textData = JsonUtility.ToJson(new FontData(text, info) { isPartOfPrefab = _isPartOfPrefab});
			jsonObject["Text"] = JsonReader.Parse(textData);
		}

        protected ICoreStyledRef GetTextRef(GameObject target)
        {
            // CoreStyledFont is the only component recognised as a text reference; the result is
            // null when it is absent.
            ICoreStyledRef textRef = target.GetComponent<CoreStyledFont>();
            if (textRef != null)
                return textRef;

            return null;
        }

        private void SerializeTextOverride(GameObject target, JsonObject jsonObject)
		{
			TextMeshProUGUI text = target.GetComponent<TextMeshProUGUI>();
			if (text == null)
				return;

			TextValueOverride textOverride = target.GetComponent<TextValueOverride>();
			if (textOverride == null)
				return;

			// Stores only the currently displayed text under the override's component type; font
			// and layout data are not written for such objects.
			jsonObject[textOverride.GetComponentType()] = new JsonObject()
			{
				["text"] = text.text
			};
		}

        /// <summary>
        /// Overridable; the default writes the string selector under the component's own type key.
        /// </summary>
        protected virtual void SerializeTextValue(GameObject target, JsonObject jsonObject)
        {
            CoreStyledTextValue textValue = target.GetComponent<CoreStyledTextValue>();
            if (textValue == null)
                return;

            jsonObject[textValue.GetComponentType()] = new JsonObject()
            {
                ["selector"] = textValue.Selector
            };
		}

        protected virtual void SerializeTextValueByIndex(GameObject target, JsonObject jsonObject)
        {
            CoreStyledTextValueByIndex textValue = target.GetComponent<CoreStyledTextValueByIndex>();
            if (textValue == null)
                return;

            // Same shape as SerializeTextValue; the deserializer reads this selector back as an
            // int.
            jsonObject[textValue.GetComponentType()] = new JsonObject()
            {
                ["selector"] = textValue.Selector
            };
        }

        private void SerializeColor(GameObject target, JsonObject jsonObject)
        {
            CoreStyledColor color = target.GetComponent<CoreStyledColor>();
            if (color == null)
                return;

            // refType is written alongside refId and refSelector, although ComponentDeserializer
            // only reads the latter two.
            jsonObject[color.GetComponentType()] = new JsonObject()
            {
                ["refId"] = color.Id,
                ["refType"] = color.RefType,
                ["refSelector"] = color.Selector
            };
        }

        private void SerializeAudioSource(GameObject target, JsonObject jsonObject)
        {
            AudioSource audioSource = target.GetComponent<AudioSource>();
            if (audioSource == null)
                return;

			// AudioSourceData is built from the live AudioSource; the deserializer applies
			// playOnAwake, loop and volume back from it.
			string audioSourceData = JsonUtility.ToJson(new AudioSourceData(audioSource));
            jsonObject["AudioSource"] = JsonReader.Parse(audioSourceData);
        }

        private void SerializeAudioSetAudio(GameObject target, JsonObject jsonObject)
        {
            AudioSetAudio audioSetAudio = target.GetComponent<AudioSetAudio>();
            if (audioSetAudio == null)
                return;

			// Uses the literal key "AudioSetAudio", which matches the deserializer's dispatch,
			// rather than GetComponentType.
			jsonObject["AudioSetAudio"] = new JsonObject()
            {
                ["selector"] = audioSetAudio.selector
            };
        }
    }
}
