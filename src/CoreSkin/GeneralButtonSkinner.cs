/*
 * Styles a SkinnableButton from the ButtonStyle that the inherited skin returns for the
 * skinnable's selector. The first successful ApplySkin runs three phases in a fixed order.
 * Validate methods record which parts are present and usable in the *Exists flags and hide parts
 * the style cannot fill. Build methods apply one-time layout, font, sprite and mesh settings.
 * ApplySkinForCurrentState then sets colors, shadow visibility and the pressed offset. After that,
 * ApplySkin only repeats the last phase, and fill and stroke colors go either to a CoreUIGradient
 * or, with the mesh effect on, to highlight corner colors on per-layer mesh effect copies.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using RecollectClient;
using RecollectClient.UI;
using DorbeDex.UI;
using CoreStyle;

namespace CoreSkin
{
	/// <summary>
	/// Once Initialized, ApplySkin reuses the button and style captured on the first successful
	/// call, so the skinnable passed in later is not examined.
	/// </summary>
	public class GeneralButtonSkinner : BaseSkinner
	{
		/// <summary>
		/// Set true only after both a Button and a ButtonStyle were found; nothing shown here sets
		/// it back to false.
		/// </summary>
		public bool Initialized { get; private set; }

		/// <summary>
		/// True when either shadow offset component is nonzero within Mathf.Approximately, e.g. (0,
		/// -2) gives true and (0, 0) false; BuildLabelText uses it to add a TMP underlay or a
		/// legacy Shadow.
		/// </summary>
		public bool TextShadowExists => !Mathf.Approximately(m_buttonStyle.textShadowOffset.x, 0) ||
		                                !Mathf.Approximately(m_buttonStyle.textShadowOffset.y, 0);

		/// <summary>
		/// The *Exists flags are computed once by the Validate methods and gate every Build and
		/// Skin step, so an absent part is skipped rather than dereferenced.
		/// </summary>
		public bool RootTransformExists { get; private set; }
		public bool LabelTextExists { get; private set; }
		public bool LabelIconExists { get; private set; }
		public bool LabelIconSpriteExists { get; private set; }
		public bool ImageFillExists { get; private set; }
		public bool ImageStrokeExists { get; private set; }
		public bool DropShadowExists { get; private set; }
		public bool InnerShadowExists { get; private set; }
		public bool ShineOverlayExists { get; private set; }
		public bool PatternOverlayExists { get; private set; }
		public bool MeshEffectExists { get; private set; }

		public string LabelText
		{
			// Reads whichever text component ValidateLabelText picked, with TMP taken whenever its
			// field is assigned; gives an empty string when no label with text was found.
			get => LabelTextExists ? m_labelIsTMP ? m_skinnableButton.TextField.text : m_skinnableButton.LegacyTextField.text : string.Empty;
			set
			{
				// Writes are dropped when no label existed at validation time.
				if (!LabelTextExists) return;
				if (m_labelIsTMP) m_skinnableButton.TextField.text = value;
				else m_skinnableButton.LegacyTextField.text = value;
			}
		}

		public Color LabelColor
		{
			// Gives default, fully transparent black, when there is no label.
			get => LabelTextExists ? m_labelIsTMP ? m_skinnableButton.TextField.color : m_skinnableButton.LegacyTextField.color : default;
			set
			{
				if (!LabelTextExists) return;
				if (m_labelIsTMP) m_skinnableButton.TextField.color = value;
				else m_skinnableButton.LegacyTextField.color = value;
			}
		}

		/// <summary>
		/// Null when there is no label; BuildLabelText reads it only after checking
		/// LabelTextExists.
		/// </summary>
		public RectTransform LabelRectTransform =>
			LabelTextExists ? m_labelIsTMP ? m_skinnableButton.TextField.rectTransform : m_skinnableButton.LegacyTextField.rectTransform : null;

		/// <summary>
		/// TMP shader keyword that turns on the underlay pass used to draw the text shadow.
		/// </summary>
		private const string TMP_SHADER_UNDERLAY_KEYWORD = "UNDERLAY_ON";

		private SkinnableButton m_skinnableButton;
		private ButtonStyle m_buttonStyle;
		/// <summary>
		/// Per-button copy of the font material, made only when a text shadow is needed, so the
		/// underlay settings stay off the shared font material.
		/// </summary>
		private Material m_textFieldMaterial;
		private bool m_labelIsTMP;
		private Image m_fillImage;
		private Image m_strokeImage;
		/// <summary>
		/// Mesh effects on fill and stroke set by BuildMeshEffect and colored by ApplyGradient;
		/// they stay null when the mesh effect is off.
		/// </summary>
		private GarrerixButtonMeshEffect m_fillMeshEffect;
		private GarrerixButtonMeshEffect m_strokeMeshEffect;
		private Image m_patternOverlay;
		/// <summary>
		/// The rect inset by stroke thickness on each update: the inner shadow when present, since
		/// the fill is reparented under it, otherwise the fill itself.
		/// </summary>
		private RectTransform m_fillRectTransform;
		/// <summary>
		/// Icon tint captured before any skinning, so each state update multiplies from this base
		/// instead of compounding on the previous result.
		/// </summary>
		private Color m_originalLabelIconColor;

		public override void ApplySkin(ISkinnable skinnable)
		{
			if (Initialized)
			{
				ApplySkinForCurrentState();
				return;
			}

			base.ApplySkin(skinnable);
			// Non-button skinnables return with Initialized still false, so a later call retries
			// the whole setup.
			if (!(skinnable is SkinnableButton skinner)) return;

			m_skinnableButton = skinner;
			var button = m_skinnableButton.Button;
			m_buttonStyle = skin?.GetButtonStyle(skinnable.Selector) as ButtonStyle;

			// A missing button or style also leaves Initialized false.
			if (button == null || m_buttonStyle == null) return;

			Initialized = true;
			// With no transition and the fill as target graphic, the Selectable's built-in tinting
			// does not compete with the state colors set below.
			button.targetGraphic = m_skinnableButton.Fill != null && m_skinnableButton.Fill.TryGetComponent(out Image fillImage) ? fillImage : null;
			button.transition = Selectable.Transition.None;

			// Validation must finish first: the Build steps read these flags and the images cached
			// during validation, and MeshEffectExists changes which sprite BuildImage assigns.
			ValidateRootTransform();
			ValidateLabelText();
			ValidateLabelIcon();
			ValidateImageFillAndInnerShadow();
			ValidateImageStroke();
			ValidateDropShadow();
			ValidateShineOverlay();
			ValidatePatternOverlay();
			ValidateMeshEffect();

			// The button's own image counts as an outer image, so it takes the stroke
			// pixels-per-unit multiplier unless the style shares one.
			BuildImage(button.image, true);
			BuildLabelText();
			BuildLabelIcon();
			BuildImageFillAndInnerShadow();
			BuildImageStroke();
			BuildShadows();
			BuildShineOverlay();
			BuildPatternOverlay();
			BuildMeshEffect();
			ApplySkinForCurrentState();
		}

		/// <summary>
		/// Callable on each state change; it changes only colors, enabled states and offsets, and
		/// does nothing before initialization.
		/// </summary>
		public void ApplySkinForCurrentState()
		{
			if (!Initialized) return;
			SkinLabelTextAndIcon();
			SkinImageFillAndInnerShadow();
			SkinImageStroke();
			SkinShadows();
			SkinShineOverlay();
			SkinPatternOverlay();
			SkinPosition();
		}

		private void ValidateRootTransform() => RootTransformExists = m_skinnableButton.Root != null;

		private void ValidateLabelText()
		{
			// TMP wins whenever its field is assigned, even if a legacy field is also present.
			m_labelIsTMP = m_skinnableButton.TextField != null;
			// A label counts only if its field holds non-empty text; otherwise both text objects
			// are hidden.
			LabelTextExists = (m_skinnableButton.TextField != null && !string.IsNullOrEmpty(m_skinnableButton.TextField.text)) ||
			                  (m_skinnableButton.LegacyTextField != null && !string.IsNullOrEmpty(m_skinnableButton.LegacyTextField.text));
			if (LabelTextExists) return;
			if (m_skinnableButton.TextField != null) m_skinnableButton.TextField.gameObject.SetActive(false);
			if (m_skinnableButton.LegacyTextField != null) m_skinnableButton.LegacyTextField.gameObject.SetActive(false);
		}

		private void ValidateLabelIcon()
		{
			LabelIconExists = m_skinnableButton.Icon != null;
			LabelIconSpriteExists = m_buttonStyle.iconSprite != null;
			if (!LabelIconExists) return;
			m_originalLabelIconColor = m_skinnableButton.Icon.color;
			// The icon stays visible only when the style gives a sprite or asks to always show it.
			m_skinnableButton.Icon.gameObject.SetActive(LabelIconSpriteExists || m_buttonStyle.alwaysShowIcon);
		}

		private void ValidateImageFillAndInnerShadow()
		{
			ImageFillExists = m_skinnableButton.Fill != null && m_skinnableButton.Fill.gameObject.TryGetComponent(out m_fillImage);
			// A zero inner shadow offset would show no shadow, so it counts as absent, as does a
			// missing fill.
			InnerShadowExists = ImageFillExists && m_skinnableButton.InnerShadow != null && !Mathf.Approximately(m_buttonStyle.innerShadowOffset, 0);
		}

		private void ValidateImageStroke() => ImageStrokeExists = m_skinnableButton.Stroke != null && m_skinnableButton.Stroke.TryGetComponent(out m_strokeImage);

		private void ValidateDropShadow() => DropShadowExists = m_skinnableButton.DropShadow != null;

		private void ValidateShineOverlay()
		{
			// A shine object without a style sprite is hidden.
			ShineOverlayExists = m_skinnableButton.Shine != null && m_buttonStyle.shineSprite != null;
			if (!ShineOverlayExists && m_skinnableButton.Shine != null) m_skinnableButton.Shine.gameObject.SetActive(false);
		}

		private void ValidatePatternOverlay()
		{
			PatternOverlayExists = m_buttonStyle.patternSprite != null && m_skinnableButton.Pattern != null && m_skinnableButton.Pattern.TryGetComponent(out m_patternOverlay);
			if (!PatternOverlayExists && m_skinnableButton.Pattern != null) m_skinnableButton.Pattern.gameObject.SetActive(false);
		}

		private void ValidateMeshEffect()
		{
			MeshEffectExists = m_buttonStyle.useMeshEffect && m_skinnableButton.MeshEffect != null;
			// The component's enabled state follows the style flag whenever the component exists.
			if (m_skinnableButton.MeshEffect != null) m_skinnableButton.MeshEffect.enabled = m_buttonStyle.useMeshEffect;
		}

		/// <summary>
		/// Shared base setup for the button image, fill, stroke, shadows and pattern. White color
		/// leaves tinting to the later Skin steps, and the sprite is cleared when the mesh effect
		/// draws the shape.
		/// </summary>
		private void BuildImage(Image image, bool outerImage)
		{
			image.type = m_buttonStyle.baseImageType;
			image.sprite = MeshEffectExists ? null : m_buttonStyle.baseSprite;
			image.material = m_buttonStyle.material;
			image.fillCenter = m_buttonStyle.fillCenter;
			image.color = Color.white;
			// E.g. with the shared flag off, an outer image gets strokePixelsPerUnitMultiplier and
			// an inner one gets fillPixelsPerUnitMultiplier.
			image.pixelsPerUnitMultiplier = m_buttonStyle.useSharedPixelsPerUnitMultiplier
				? m_buttonStyle.fillPixelsPerUnitMultiplier
				: outerImage ? m_buttonStyle.strokePixelsPerUnitMultiplier : m_buttonStyle.fillPixelsPerUnitMultiplier;
			image.preserveAspect = m_buttonStyle.preserveAspect;
		}

		private void BuildLabelText()
		{
			if (!LabelTextExists) return;

			LabelRectTransform.gameObject.SetActive(true);
			// Reparents into the label container only once, then stretches the label to fill it
			// with no offset, rotation or scale change.
			if (m_skinnableButton.LabelContainer != null && LabelRectTransform.parent != m_skinnableButton.LabelContainer.transform)
			{
				LabelRectTransform.SetParent(m_skinnableButton.LabelContainer.transform);
				LabelRectTransform.localPosition = Vector3.zero;
				LabelRectTransform.localEulerAngles = Vector3.zero;
				LabelRectTransform.localScale = Vector3.one;
				LabelRectTransform.anchorMin = Vector2.zero;
				LabelRectTransform.anchorMax = Vector2.one;
				LabelRectTransform.offsetMin = Vector2.zero;
				LabelRectTransform.offsetMax = Vector2.zero;
			}

			if (m_labelIsTMP)
			{
				if (m_buttonStyle.fontAsset != null) m_skinnableButton.TextField.font = m_buttonStyle.fontAsset;
				m_skinnableButton.TextField.fontStyle = m_buttonStyle.fontStyle;
				m_skinnableButton.TextField.fontSize = m_buttonStyle.fontSize;
				m_skinnableButton.TextField.fontSizeMin = m_buttonStyle.fontSizeMin;
				m_skinnableButton.TextField.fontSizeMax = m_buttonStyle.fontSizeMax;
				m_skinnableButton.TextField.enableAutoSizing = m_buttonStyle.autoSize;
				m_skinnableButton.TextField.alignment = m_buttonStyle.textAlignment;
				if (TextShadowExists)
				{
					m_textFieldMaterial = Object.Instantiate(m_skinnableButton.TextField.fontSharedMaterial);
					m_skinnableButton.TextField.fontSharedMaterial = m_textFieldMaterial;
					m_textFieldMaterial.EnableKeyword(TMP_SHADER_UNDERLAY_KEYWORD);
					m_textFieldMaterial.SetFloat(ShaderUtilities.ID_UnderlayOffsetX, m_buttonStyle.textShadowOffset.x);
					m_textFieldMaterial.SetFloat(ShaderUtilities.ID_UnderlayOffsetY, m_buttonStyle.textShadowOffset.y);
					m_textFieldMaterial.SetColor(ShaderUtilities.ID_UnderlayColor, m_buttonStyle.textShadowColor);
				}
			}
			else
			{
				if (m_buttonStyle.legacyFont != null) m_skinnableButton.LegacyTextField.font = m_buttonStyle.legacyFont;

				// Only Normal, Bold or Italic alone map across; combined flags such as Bold |
				// Italic fall through to Normal.
				m_skinnableButton.LegacyTextField.fontStyle = m_buttonStyle.fontStyle switch
				{
					FontStyles.Normal => FontStyle.Normal,
					FontStyles.Bold => FontStyle.Bold,
					FontStyles.Italic => FontStyle.Italic,
					_ => FontStyle.Normal
				};
				m_skinnableButton.LegacyTextField.fontSize = m_buttonStyle.fontSize;
				m_skinnableButton.LegacyTextField.resizeTextMinSize = m_buttonStyle.fontSizeMin;
				m_skinnableButton.LegacyTextField.resizeTextMaxSize = m_buttonStyle.fontSizeMax;
				m_skinnableButton.LegacyTextField.resizeTextForBestFit = m_buttonStyle.autoSize;
				// Maps the nine TMP grid alignments; any other TMP alignment becomes MiddleCenter.
				m_skinnableButton.LegacyTextField.alignment = m_buttonStyle.textAlignment switch
				{
					TextAlignmentOptions.TopLeft => TextAnchor.UpperLeft,
					TextAlignmentOptions.Top => TextAnchor.UpperCenter,
					TextAlignmentOptions.TopRight => TextAnchor.UpperRight,
					TextAlignmentOptions.MidlineLeft => TextAnchor.MiddleLeft,
					TextAlignmentOptions.Midline => TextAnchor.MiddleCenter,
					TextAlignmentOptions.MidlineRight => TextAnchor.MiddleRight,
					TextAlignmentOptions.BottomLeft => TextAnchor.LowerLeft,
					TextAlignmentOptions.Bottom => TextAnchor.LowerCenter,
					TextAlignmentOptions.BottomRight => TextAnchor.LowerRight,
					_ => TextAnchor.MiddleCenter
				};
				if (TextShadowExists)
				{
					// Reuses an existing Shadow so rebuilding does not stack several;
					// useGraphicAlpha false applies the shadow color's own alpha.
					if (!m_skinnableButton.LegacyTextField.TryGetComponent(out Shadow shadow))
						shadow = m_skinnableButton.LegacyTextField.gameObject.AddComponent<Shadow>();
					shadow.useGraphicAlpha = false;
					shadow.effectColor = m_buttonStyle.textShadowColor;
					shadow.effectDistance = m_buttonStyle.textShadowOffset;
				}
			}
		}

		private void BuildLabelIcon()
		{
			// Returns when there is no icon, or when the style has no sprite and does not force
			// the icon on.
			if (!LabelIconExists || !LabelIconSpriteExists && !m_buttonStyle.alwaysShowIcon) return;

			m_skinnableButton.Icon.gameObject.SetActive(true);
			// Keeps the current sprite when the style has none, unless
			// EmptyIconStyleClearsExisting, which sets it to null.
			m_skinnableButton.Icon.sprite = m_buttonStyle.iconSprite != null || m_skinnableButton.EmptyIconStyleClearsExisting ? m_buttonStyle.iconSprite : m_skinnableButton.Icon.sprite;
			if (m_buttonStyle.iconUseNativeSize)
			{
				m_skinnableButton.Icon.SetNativeSize();
			}
			else
			{
				m_skinnableButton.Icon.rectTransform.sizeDelta = m_buttonStyle.iconSize;
				m_skinnableButton.Icon.preserveAspect = m_buttonStyle.iconPreserveAspect;
			}

			// Spacing and ordering only matter when a container holds both icon and text.
			if (m_skinnableButton.LabelContainer == null || !LabelTextExists) return;
			m_skinnableButton.LabelContainer.spacing = m_buttonStyle.labelSpacing;
			if (m_buttonStyle.iconOnLeft && LabelTextExists &&
			    m_skinnableButton.Icon.transform.GetSiblingIndex() > LabelRectTransform.GetSiblingIndex())
			{
				// Moving the icon to the label's index places it just before the label.
				m_skinnableButton.Icon.transform.SetSiblingIndex(LabelRectTransform.GetSiblingIndex());
			}
			// Forces an immediate layout pass so the new spacing and order show at once.
			if (m_skinnableButton.LabelContainer.TryGetComponent(out RectTransform containerRectTransform))
				LayoutRebuilder.ForceRebuildLayoutImmediate(containerRectTransform);
		}

		private void BuildImageFillAndInnerShadow()
		{
			if (!ImageFillExists) return;

			BuildImage(m_fillImage, false);
			m_skinnableButton.Fill.GradientType = m_buttonStyle.fillGradientType;
			// Nests the fill inside the inner shadow so the shadow shows where the fill is later
			// pulled down.
			if (InnerShadowExists && m_fillImage.rectTransform.parent != m_skinnableButton.InnerShadow.rectTransform)
			{
				m_fillImage.transform.SetParent(m_skinnableButton.InnerShadow.transform);
				m_fillImage.transform.localPosition = Vector3.zero;
				m_fillImage.transform.localEulerAngles = Vector3.zero;
				m_fillImage.transform.localScale = Vector3.one;
				m_fillImage.rectTransform.anchorMin = Vector2.zero;
				m_fillImage.rectTransform.anchorMax = Vector2.one;
				m_fillImage.rectTransform.offsetMin = Vector2.zero;
				m_fillImage.rectTransform.offsetMax = Vector2.zero;
			}
			else if (!InnerShadowExists && m_skinnableButton.InnerShadow != null)
				m_skinnableButton.InnerShadow.enabled = false;
			// SkinImageFillAndInnerShadow insets this rect by the stroke thickness on every
			// update.
			m_fillRectTransform = InnerShadowExists ? m_skinnableButton.InnerShadow.rectTransform : m_fillImage.rectTransform;
		}

		private void BuildImageStroke()
		{
			if (!ImageStrokeExists) return;

			m_skinnableButton.Stroke.gameObject.SetActive(true);
			BuildImage(m_strokeImage, true);
			m_skinnableButton.Stroke.GradientType = m_buttonStyle.strokeGradientType;
		}

		private void BuildShadows()
		{
			if (DropShadowExists)
			{
				m_skinnableButton.DropShadow.gameObject.SetActive(true);
				BuildImage(m_skinnableButton.DropShadow, true);
				m_skinnableButton.DropShadow.rectTransform.anchoredPosition = m_buttonStyle.dropShadowOffset;
			}

			if (InnerShadowExists)
			{
				m_skinnableButton.InnerShadow.gameObject.SetActive(true);
				BuildImage(m_skinnableButton.InnerShadow, false);
			}
		}

		private void BuildShineOverlay()
		{
			if (!ShineOverlayExists) return;

			m_skinnableButton.Shine.gameObject.SetActive(true);
			m_skinnableButton.Shine.sprite = m_buttonStyle.shineSprite;
		}

		private void BuildPatternOverlay()
		{
			if (!PatternOverlayExists) return;

			m_skinnableButton.Pattern.gameObject.SetActive(true);
			BuildImage(m_patternOverlay, false);
			m_patternOverlay.sprite = m_buttonStyle.patternSprite;
			m_patternOverlay.type = m_buttonStyle.patternImageType;
			m_patternOverlay.pixelsPerUnitMultiplier = m_buttonStyle.useSharedPixelsPerUnitMultiplier
				? m_buttonStyle.fillPixelsPerUnitMultiplier
				: m_buttonStyle.patternPixelsPerUnitMultiplier;
			m_skinnableButton.Pattern.GradientType = m_buttonStyle.patternGradientType;
		}

		private void BuildMeshEffect()
		{
			if (!MeshEffectExists) return;
			ClearOutMeshEffect(m_skinnableButton.MeshEffect);
			// The source effect is reset to neutral first; drop and inner shadows get copies but
			// no stored reference, so ApplyGradient never colors them.
			if (ImageFillExists) m_fillMeshEffect = DuplicateMeshCornerOffsets(m_fillImage, m_skinnableButton.MeshEffect);
			if (ImageStrokeExists) m_strokeMeshEffect = DuplicateMeshCornerOffsets(m_strokeImage, m_skinnableButton.MeshEffect);
			if (InnerShadowExists) DuplicateMeshCornerOffsets(m_skinnableButton.InnerShadow, m_skinnableButton.MeshEffect);
			if (DropShadowExists) DuplicateMeshCornerOffsets(m_skinnableButton.DropShadow, m_skinnableButton.MeshEffect);
		}

		private GarrerixButtonMeshEffect DuplicateMeshCornerOffsets(Component target, GarrerixButtonMeshEffect sourceMesh)
		{
			if (!target.TryGetComponent(out GarrerixButtonMeshEffect targetMeshEffect)) targetMeshEffect = target.gameObject.AddComponent<GarrerixButtonMeshEffect>();
			// The source itself is returned without copying.
			if (targetMeshEffect == sourceMesh) return targetMeshEffect;

			targetMeshEffect.CornerOffsetRange = sourceMesh.CornerOffsetRange;
			// The target gets its own array, then its colors, border width and offsets are reset,
			// keeping only the copied corner shape.
			targetMeshEffect.cornerOffsets = new GarrerixButtonMeshEffect.VertexModifiers[sourceMesh.cornerOffsets.Length];
			for (var i = 0; i < sourceMesh.cornerOffsets.Length; i++) targetMeshEffect.cornerOffsets[i] = sourceMesh.cornerOffsets[i];
			ClearOutMeshEffect(targetMeshEffect);
			targetMeshEffect.MarkChanged();

			return targetMeshEffect;
		}

		private void ClearOutMeshEffect(GarrerixButtonMeshEffect mesh)
		{
			mesh.borderTopColor = Color.white;
			mesh.borderBottomColor = Color.white;
			mesh.internalColor = Color.white;
			mesh.SetBorderWidthMin(0);
			mesh.SetOffsets(Vector2.zero, default);
		}

		private void SkinLabelTextAndIcon()
		{
			if (LabelTextExists) LabelColor = m_buttonStyle.textColor.Evaluate(m_skinnableButton);
			// E.g. original (1, 1, 1, 0.5) times a state color of (1, 0, 0, 1) gives (1, 0, 0,
			// 0.5).
			if (LabelIconExists) m_skinnableButton.Icon.color = m_originalLabelIconColor * m_buttonStyle.iconColor.Evaluate(m_skinnableButton);
		}

		private void SkinImageFillAndInnerShadow()
		{
			if (!ImageFillExists) return;
			
			ApplyGradient(m_buttonStyle.fillColor, m_skinnableButton.Fill, m_fillMeshEffect);
			m_fillRectTransform.anchorMin = Vector2.zero;
			m_fillRectTransform.anchorMax = Vector2.one;
			// E.g. strokeThickness 2 gives offsets (2, 2) and (-2, -2), so the fill sits 2 units
			// inside the stroke on every side.
			m_fillRectTransform.offsetMin = m_buttonStyle.strokeThickness * Vector2.one;
			m_fillRectTransform.offsetMax = -m_buttonStyle.strokeThickness * Vector2.one;
			// With no inner shadow, or with shadows hidden on a disabled button, the fill keeps
			// its full top edge and covers the inner shadow.
			if (!InnerShadowExists || !m_buttonStyle.showShadowsWhenDisabled && !m_skinnableButton.IsInteractable)
			{
				if (InnerShadowExists) m_fillImage.rectTransform.offsetMax = Vector2.zero;
				return;
			}
			// Lowers only the fill's top edge, e.g. innerShadowOffset 3 exposes a 3-unit strip of
			// inner shadow above the fill.
			m_fillImage.rectTransform.offsetMax = new Vector2
			{
				x = m_fillImage.rectTransform.offsetMax.x,
				y = -m_buttonStyle.innerShadowOffset
			};
		}

		private void SkinImageStroke()
		{
			if (!ImageStrokeExists) return;
			ApplyGradient(m_buttonStyle.strokeColor, m_skinnableButton.Stroke, m_strokeMeshEffect);
		}

		private void SkinShadows()
		{
			if (DropShadowExists)
			{
				m_skinnableButton.DropShadow.color = m_buttonStyle.dropShadowColor;
				// Hidden on a non-interactable button unless the style shows shadows when
				// disabled.
				m_skinnableButton.DropShadow.enabled = m_buttonStyle.showShadowsWhenDisabled || m_skinnableButton.Button.interactable;
			}

			if (InnerShadowExists)
			{
				// The state's fill gradient end color times innerShadowColor, e.g. (0.8, 0.4, 0.2,
				// 1) times (0.5, 0.5, 0.5, 1) gives (0.4, 0.2, 0.1, 1).
				var innerShadowColorFill = m_buttonStyle.fillColor.Evaluate(m_skinnableButton).Evaluate(1);
				var innerShadowColor = m_buttonStyle.innerShadowColor;
				var evaluated = innerShadowColorFill * innerShadowColor;
				m_skinnableButton.InnerShadow.color = evaluated;
			}
		}

		private void SkinShineOverlay()
		{
			if (!ShineOverlayExists) return;
			m_skinnableButton.Shine.color = m_buttonStyle.shineColor;
			m_skinnableButton.Shine.enabled = m_buttonStyle.showShineWhenDisabled || m_skinnableButton.Button.interactable;
		}

		private void SkinPatternOverlay()
		{
			if (!PatternOverlayExists) return;
			m_skinnableButton.Pattern.EffectGradient = m_buttonStyle.patternColor.Evaluate(m_skinnableButton);
		}

		private void SkinPosition()
		{
			if (!RootTransformExists) return;
			// Offset only while pressed and interactable, e.g. pressedOffset 4 gives
			// anchoredPosition (0, -4); x is always set to 0.
			var yOffset = m_skinnableButton.PointerIsDown && m_skinnableButton.IsInteractable ? m_buttonStyle.pressedOffset : 0;
			m_skinnableButton.Root.anchoredPosition = yOffset * Vector2.down;
		}

		/// <summary>
		/// Without a mesh effect the state gradient goes straight to the gradient component;
		/// otherwise its two end colors are turned into mesh colors.
		/// </summary>
		private void ApplyGradient(ButtonStateGradients gradientSet, CoreStyle.CoreUIGradient coreUIGradient, GarrerixButtonMeshEffect meshEffect)
		{
			var gradient = gradientSet.Evaluate(m_skinnableButton);
			if (!MeshEffectExists)
			{
				coreUIGradient.EffectGradient = gradient;
				return;
			}

			var colorStart = gradient.Evaluate(0);
			var colorEnd = gradient.Evaluate(1);
			// Brightness here is the mean of r, g and b, with alpha ignored.
			var startLum = (colorStart.r + colorStart.g + colorStart.b) / 3;
			var endLum = (colorEnd.r + colorEnd.g + colorEnd.b) / 3;
			// True when the start is brighter, and darkerColor then picks the start. E.g. start
			// (1, 1, 1, 1) and end (0.5, 0.5, 0.5, 1) give white left corners, right corners of
			// (0.5, 0.5, 0.5, 1), and white internalColor.
			var startIsDark = startLum > endLum;
			var darkerColor = startIsDark ? colorStart : colorEnd;

			switch (coreUIGradient.GradientType)
			{
				case CoreStyle.CoreUIGradient.Type.Horizontal:
					var ltr = startIsDark ? Color.white : DivC(colorStart, colorEnd);
					var rtl = !startIsDark ? Color.white : DivC(colorEnd, colorStart);
					// Horizontal arrays list ltr, rtl, rtl, ltr; vertical ones list down, down,
					// up, up.
					meshEffect.highlightCornerColors = new[] { ltr, rtl, rtl, ltr };
					meshEffect.internalColor = darkerColor;
					break;

				case CoreStyle.CoreUIGradient.Type.Vertical:
					var up = startIsDark ? Color.white : DivC(colorStart, colorEnd);
					var down = !startIsDark ? Color.white : DivC(colorEnd, colorStart);
					meshEffect.highlightCornerColors = new[] { down, down, up, up };
					meshEffect.internalColor = darkerColor;
					break;

				case CoreStyle.CoreUIGradient.Type.Diamond:
					// Every corner gets the start-to-end ratio, and the internal color is the end
					// color.
					var singleColor = DivC(colorStart, colorEnd);
					meshEffect.highlightCornerColors = new[] { singleColor, singleColor, singleColor, singleColor };
					meshEffect.internalColor = colorEnd;
					break;
			}

			// The gradient component is disabled so only the mesh coloring shows; MarkChanged has
			// the mesh rebuilt with the new colors.
			coreUIGradient.enabled = false;
			meshEffect.SetHighlighted(true);
			meshEffect.MarkChanged();
		}

		/// <summary>
		/// Per-channel ratio with averaged alpha, e.g. (0.5, 0.2, 0.4, 1) over (1, 0.4, 0.8, 0.5)
		/// gives (0.5, 0.5, 0.5, 0.75).
		/// </summary>
		private static Color DivC(Color a, Color b) => new Color {
			r = a.r / b.r,
			g = a.g / b.g,
			b = a.b / b.b,
			a = Mathf.Lerp(a.a, b.a, 0.5f)
		};
	}
}
