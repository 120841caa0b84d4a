/*
 * Rebuilds a UI GameObject's components from a JSON object whose keys name component kinds.
 * Deserialize walks each entry whose value is itself an object and hands it to AddComponent, which
 * dispatches on the key to one Deserialize* method; keys it does not know fall through to the
 * virtual AddOtherComponent hook. Each handler shown finds or adds the Unity or styling component
 * it needs, so applying the same JSON twice reuses existing components rather than stacking
 * duplicates. After all entries, a second hook runs, and finally a StyledContainer is added if
 * nothing on the object or its children implements ICoreStyled.
 */
using System.Collections.Generic;
using UnityEngine;
using LightJson;
using UnityEngine.UI;
using TMPro;
using CoreStyle.Components;

namespace CoreStyle
{
	/// <summary>
	/// Subclasses extend the behaviour through three virtual hooks, AddOtherObjectLevelComponents,
	/// AddOtherComponent and AddTextComponent; every other method is private.
	/// </summary>
	public class ComponentDeserializer
	{
		CoreResourceSet _resourceSet;

		public void Deserialize(GameObject target, JsonObject jsonObject, bool isPrefab = false)
		{
			// Non-object values, such as the "id" and "type" strings that ComponentSerializer
			// writes, give a null AsJsonObject and are skipped; "id" is still read directly in
			// AddDefaultIfNone.
			foreach (KeyValuePair<string, JsonValue> entry in jsonObject)
			{
				JsonObject componentJsonObject = entry.Value.AsJsonObject;
				if (componentJsonObject != null)
					AddComponent(entry.Key, target, componentJsonObject, isPrefab);
			}

			// The object-level hook runs after every per-key handler, so an override can see the
			// components they added.
			AddOtherObjectLevelComponents(target, jsonObject, isPrefab);
			// Must stay last: the default container is only added when no ICoreStyled component
			// exists, and that depends on everything above having run.
			AddDefaultIfNone(target, jsonObject);
		}

        /// <summary>
        /// Empty by default; an override receives the whole JSON object rather than one entry, for
        /// data not tied to a single key.
        /// </summary>
        protected virtual void AddOtherObjectLevelComponents(GameObject target, JsonObject jsonObject, bool isPrefab = false)
        {
            
        }

        /// <summary>
        /// Matches componentKey exactly and case-sensitively against the fixed names below; the
        /// first match handles the entry and returns, so each key reaches at most one handler.
        /// </summary>
        private void AddComponent(string componentKey, GameObject target, JsonObject jsonObject, bool isPrefab = false)
		{
			if (componentKey == "RectTransform")
			{
				DeserializeRectTransform(target, jsonObject);
				return;
			}

			if (componentKey == "Viewport")
			{
				DeserializeViewport(target, jsonObject);
				return;
			}

			if (componentKey == "Image")
			{
				DeserializeImage(target, jsonObject);
				return;
			}

			if (componentKey == "ImageSetImage")
			{
				DeserializeImageSetImage(target, jsonObject);
				return;
			}

			if (componentKey == "SharedImageSetImage")
			{
				DeserializeSharedImageSetImage(target, jsonObject);
				return;
			}

			if (componentKey == "ImageFitter")
			{
				DeserializeImageFitter(target, jsonObject);
				return;
			}

			if (componentKey == "Text")
			{
				DeserializeText(target, jsonObject);
				return;
			}

			if (componentKey == "TextValue")
			{
				DeserializeTextValue(target, jsonObject);
				return;
			}

			if (componentKey == "TextValueByIndex")
			{
				DeserializeTextValueByIndex(target, jsonObject);
				return;
			}

			if (componentKey == "Color")
			{
				DeserializeColor(target, jsonObject);
				return;
			}

			if (componentKey == "AudioSource")
			{
				DeserializeAudioSource(target, jsonObject);
				return;
			}

			if (componentKey == "AudioSetAudio")
			{
				DeserializeAudioSetAudio(target, jsonObject);
				return;
			}

			// Any key not matched above, for example "Prefab" as written by ComponentSerializer,
			// goes to this hook, which does nothing unless overridden.
			AddOtherComponent(componentKey, target, jsonObject, isPrefab);
        }

        protected virtual void AddOtherComponent(string componentKey, GameObject target, JsonObject jsonObject, bool isPrefab = false)
        {
            
        }

        private bool HasComponents(GameObject target)
        {
            // GetComponentsInChildren also searches the target itself, so a styled component on
            // the object or on any descendant counts.
            ICoreStyled[] coreStyledComponents = target.GetComponentsInChildren<ICoreStyled>();
            return coreStyledComponents != null && coreStyledComponents.Length > 0;
        }

        private void AddDefaultIfNone(GameObject target, JsonObject jsonObject)
        {
			// Ensures each deserialized object carries at least one ICoreStyled component, falling
			// back to a StyledContainer whose Id comes from the top-level "id" entry.
			if (HasComponents(target))
				return;

			StyledContainer container = target.AddComponent<StyledContainer>();
            container.Id = (string)jsonObject["id"];
        }

		private void DeserializeRectTransform(GameObject target, JsonObject jsonObject)
		{
			// A null entry leaves the existing transform untouched.
			if (jsonObject == null)
				return;

			RectTransform rectTransform = target.transform as RectTransform;
			// Adding a RectTransform to a GameObject replaces its plain Transform, so the
			// transform is read again afterwards to get the new component.
			if (rectTransform == null)
			{
				target.AddComponent<RectTransform>();
				rectTransform = target.transform as RectTransform;
			}

			// The LightJson object is turned back into text so Unity's JsonUtility can fill the
			// RectTransformData fields by name; fields absent from the JSON keep their defaults.
			RectTransformData rectTransformData = JsonUtility.FromJson<RectTransformData>(jsonObject.ToString());
			rectTransform.anchoredPosition = rectTransformData.anchoredPosition;
			rectTransform.localScale = rectTransformData.localScale;
			rectTransform.sizeDelta = rectTransformData.sizeDelta;
			rectTransform.anchorMin = rectTransformData.anchorMin;
			rectTransform.anchorMax = rectTransformData.anchorMax;
			rectTransform.pivot = rectTransformData.pivot;
			// The stored rotation holds Euler angles and is applied in local space.
			rectTransform.localEulerAngles = rectTransformData.rotation;
		}

		private void DeserializeViewport(GameObject target, JsonObject jsonObject)
		{
			// Relies on the object already having a RectTransform; only the anchors come from the
			// data, min mapping to anchorMin and max to anchorMax.
			ViewportData viewportData = JsonUtility.FromJson<ViewportData>(jsonObject.ToString());
			RectTransform rectTransform = target.GetComponent<RectTransform>();
			rectTransform.anchorMin = viewportData.min;
			rectTransform.anchorMax = viewportData.max;

			Canvas canvas = target.GetComponent<Canvas>();

			if (canvas == null)
				canvas = target.AddComponent<Canvas>();

			// With overrideSorting on, this canvas uses its own sortingOrder of -100, so it is
			// drawn before, and therefore behind, canvases at higher orders such as the default 0.
			canvas.overrideSorting = true;
			canvas.sortingOrder = -100;
		}

		private void DeserializeImage(GameObject target, JsonObject jsonObject)
		{
			ImageData imageData = JsonUtility.FromJson<ImageData>(jsonObject.ToString());
			Image image = target.GetComponent<Image>();
			if (image == null)
				image = target.AddComponent<Image>();

			image.color = imageData.color;
			image.raycastTarget = imageData.raycastTarget;
			image.preserveAspect = imageData.preserveAspect;
			image.useSpriteMesh = imageData.useSpriteMesh;
			image.type = imageData.type;
			image.fillCenter = imageData.fillCenter;
			// The stored fillMethod is cast to Image.FillMethod before it is applied.
			image.fillMethod = (Image.FillMethod)imageData.fillMethod;
			image.fillOrigin = imageData.fillOrigin;
			image.fillAmount = imageData.fillAmount;

			// pixelsPerUnitMultiplier is only applied to Sliced images; for other types the
			// component keeps its current value.
			if (imageData.type == Image.Type.Sliced)
				image.pixelsPerUnitMultiplier = imageData.pixelsPerUnitMultiplier;
			
			// A styling reference is only attached when refType names a known kind; when none is
			// returned, refSelector and refId are ignored.
			ICoreStyledRef imageRef = AddImageStyledRef(target, imageData.refType);
			if (imageRef != null)
			{
				imageRef.Selector = imageData.refSelector;
				imageRef.Id = imageData.refId;
			}
        }

		/// <summary>
		/// Maps refType to a find-or-add of CoreStyledImage ("Image") or CoreStyledSlicedImage
		/// ("SlicedImage"); an empty or unrecognised string returns null and adds nothing.
		/// </summary>
		private ICoreStyledRef AddImageStyledRef(GameObject target, string refType)
		{
            ICoreStyledRef coreStyledRef = null;

			if (refType == "")
				return coreStyledRef;

            if (refType == "Image")
			{
                coreStyledRef = target.GetComponent<CoreStyledImage>();
                if (coreStyledRef == null)
                    coreStyledRef = target.AddComponent<CoreStyledImage>();
            }
			else if (refType == "SlicedImage")
			{
                coreStyledRef = target.GetComponent<CoreStyledSlicedImage>();
                if (coreStyledRef == null)
                    coreStyledRef = target.AddComponent<CoreStyledSlicedImage>();
            }
			
			return coreStyledRef;
        }

		/// <summary>
		/// Makes sure an Image exists alongside ImageSetImage, then copies only the selector
		/// string.
		/// </summary>
		private void DeserializeImageSetImage(GameObject target, JsonObject jsonObject)
		{
			Image image = target.GetComponent<Image>();
			if (image == null)
				target.AddComponent<Image>();

            ImageSetImage imageSetImage = target.GetComponent<ImageSetImage>();
            if (imageSetImage == null)
                imageSetImage = target.AddComponent<ImageSetImage>();

			imageSetImage.selector = (string)jsonObject["selector"];
        }

        /// <summary>
        /// Same pattern as the image-set handler, plus imageIndex and preserveAspectRatio; all
        /// three values are cast directly, so the JSON must hold a string, a number and a boolean.
        /// </summary>
        private void DeserializeSharedImageSetImage(GameObject target, JsonObject jsonObject)
        {
            Image image = target.GetComponent<Image>();
            if (image == null)
                target.AddComponent<Image>();

            SharedImageSetImage imageSetImage = target.GetComponent<SharedImageSetImage>();
            if (imageSetImage == null)
                imageSetImage = target.AddComponent<SharedImageSetImage>();

            imageSetImage.selector = (string)jsonObject["selector"];
			imageSetImage.imageIndex = (int)jsonObject["imageIndex"];
			imageSetImage.preserveAspectRatio = (bool)jsonObject["preserveAspectRatio"];
        }

        /// <summary>
        /// Adds an Image and a CoreTro.ImageFitter if either is missing; the JSON carries no
        /// settings, so only the key's presence matters.
        /// </summary>
        private void DeserializeImageFitter(GameObject target, JsonObject jsonObject)
        {
            Image image = target.GetComponent<Image>();
            if (image == null)
                target.AddComponent<Image>();

            CoreTro.ImageFitter imageFitter= target.GetComponent<CoreTro.ImageFitter>();
            if (imageFitter == null)
                target.AddComponent<CoreTro.ImageFitter>();
        }

        /// <summary>
        /// Copies text content and typography from FontData onto a found-or-added TextMeshProUGUI;
        /// the styling reference comes from the overridable AddTextComponent, so a subclass can
        /// attach a different ref component or none.
        /// </summary>
        private void DeserializeText(GameObject target, JsonObject jsonObject)
		{
			FontData fontData = JsonUtility.FromJson<FontData>(jsonObject.ToString());
			TextMeshProUGUI text = target.GetComponent<TextMeshProUGUI>();
			if (text == null)
				text = target.AddComponent<TextMeshProUGUI>();

			ICoreStyledRef fontRef = AddTextComponent(target, jsonObject);

			if (fontRef != null)
			{
				fontRef.Selector = fontData.refSelector;
				fontRef.Id = fontData.refId;
			}

			text.text = fontData.text;
			// The font passes through CheckForSafeFont, which may substitute a fallback or return
			// null.
			text.font = CheckForSafeFont(fontData);
			text.fontSize = fontData.fontSize;
			text.fontStyle = fontData.fontStyle;
			text.color = fontData.color;
			text.lineSpacing = fontData.lineSpacing;
			text.characterSpacing = fontData.characterSpacing;
			text.alignment = fontData.alignment;
		}

        /// <summary>
        /// The default returns a found-or-added CoreStyledFont; an override that returns null makes
        /// DeserializeText skip the refSelector and refId assignment.
        /// </summary>
        protected virtual ICoreStyledRef AddTextComponent(GameObject target, JsonObject jsonObject)
        {
            CoreStyledFont coreStyledFont = target.GetComponent<CoreStyledFont>();
            if (coreStyledFont == null)
                coreStyledFont = target.AddComponent<CoreStyledFont>();

			return coreStyledFont;
        }

        /// <summary>
        /// Ensures a TextMeshProUGUI exists, then attaches CoreStyledTextValue with a string
        /// selector.
        /// </summary>
        private void DeserializeTextValue(GameObject target, JsonObject jsonObject)
        {
            TextMeshProUGUI text = target.GetComponent<TextMeshProUGUI>();
            if (text == null)
                target.AddComponent<TextMeshProUGUI>();

            CoreStyledTextValue coreStyledTextValue = target.GetComponent<CoreStyledTextValue>();
            if (coreStyledTextValue == null)
                coreStyledTextValue = target.AddComponent<CoreStyledTextValue>();

			coreStyledTextValue.Selector = (string)jsonObject["selector"];
        }

        /// <summary>
        /// Like DeserializeTextValue, but the selector is cast to int, so the JSON "selector" must
        /// be a number here.
        /// </summary>
        private void DeserializeTextValueByIndex(GameObject target, JsonObject jsonObject)
        {
            TextMeshProUGUI text = target.GetComponent<TextMeshProUGUI>();
            if (text == null)
                target.AddComponent<TextMeshProUGUI>();

            CoreStyledTextValueByIndex coreStyledTextValueByIndex = target.GetComponent<CoreStyledTextValueByIndex>();
            if (coreStyledTextValueByIndex == null)
                coreStyledTextValueByIndex = target.AddComponent<CoreStyledTextValueByIndex>();

            coreStyledTextValueByIndex.Selector = (int)jsonObject["selector"];
        }

        /// <summary>
        /// Reads refSelector and refId; the refType that ComponentSerializer also writes for colors
        /// is not read back.
        /// </summary>
        private void DeserializeColor(GameObject target, JsonObject jsonObject)
        {
            CoreStyledColor coreStyledColor = target.GetComponent<CoreStyledColor>();
            if (coreStyledColor == null)
                coreStyledColor = target.AddComponent<CoreStyledColor>();

            coreStyledColor.Selector = (string)jsonObject["refSelector"];
			coreStyledColor.Id = (string)jsonObject[   "refId"];
        }

        /// <summary>
        /// Only playOnAwake, loop and volume are applied; other AudioSource settings stay as they
        /// are.
        /// </summary>
        private void DeserializeAudioSource(GameObject target, JsonObject jsonObject)
        {
            AudioSourceData audioSourceData = JsonUtility.FromJson<AudioSourceData>(jsonObject.ToString());
            AudioSource audioSource = target.GetComponent<AudioSource>();
            if (audioSource == null)
                audioSource = target.AddComponent<AudioSource>();

			audioSource.playOnAwake = audioSourceData.playOnAwake;
			audioSource.loop = audioSourceData.loop;
			audioSource.volume = audioSourceData.volume;
        }

        /// <summary>
        /// Ensures an AudioSource exists for AudioSetAudio, then sets its selector.
        /// </summary>
        private void DeserializeAudioSetAudio(GameObject target, JsonObject jsonObject)
        {
            AudioSource audioSource = target.GetComponent<AudioSource>();
            if (audioSource == null)
                target.AddComponent<AudioSource>();

            AudioSetAudio audioSetAudio = target.GetComponent<AudioSetAudio>();
            if (audioSetAudio == null)
				audioSetAudio = target.AddComponent<AudioSetAudio>();

			audioSetAudio.selector = (string)jsonObject["selector"];
        }

        /// <summary>
        /// Returns the serialized font only when its runtime type is exactly TMP_FontAsset; any
        /// other non-null object is replaced by a fixed font asset loaded from Resources. A null
        /// font, or an exception during the check (which is logged), yields null.
        /// </summary>
        private TMP_FontAsset CheckForSafeFont(FontData fontData)
        {
            Object txt = fontData.font;
            // This is UnityEngine.Object, so the comparison uses Unity's null check and a
            // destroyed asset also counts as null.
            if (txt != null)
            {
                try
                {
                    // The types are compared exactly, so a subclass of TMP_FontAsset does not
                    // match and gets the fallback.
                    if (txt.GetType() == typeof(TMP_FontAsset))
                    {
                        return fontData.font;
                    }
                    return Resources.Load<TMP_FontAsset>("Fonts/Fonts & Materials/LiberationSans SDF");
                }
                catch (System.Exception e)
                {
                    Debug.LogError("Error checking font: " + e.Message);
                }
            }

            return null;
        }
    }
}
