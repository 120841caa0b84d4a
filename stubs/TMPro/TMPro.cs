// Stand-in for TextMeshPro (namespace TMPro): text classes are Graphics that hold text; input field and dropdown keep their values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264, TopFlush = 272, TopGeoAligned = 288,
        Left = 513, Center = 514, Right = 516, Justified = 520, Flush = 528, CenterGeoAligned = 544,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032, BottomFlush = 1040, BottomGeoAligned = 1056,
        BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052, BaselineJustified = 2056, BaselineFlush = 2064, BaselineGeoAligned = 2080,
        MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100, MidlineJustified = 4104, MidlineFlush = 4112, MidlineGeoAligned = 4128,
        CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196, CaplineJustified = 8200, CaplineFlush = 8208, CaplineGeoAligned = 8224, Converted = 65535
    }
    public enum HorizontalAlignmentOptions { Left = 1, Center = 2, Right = 4, Justified = 8, Flush = 16, Geometry = 32 }
    public enum VerticalAlignmentOptions { Top = 256, Middle = 512, Bottom = 1024, Baseline = 2048, Geometry = 4096, Capline = 8192 }
    [Flags] public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512 }
    public enum FontWeight { Thin = 100, ExtraLight = 200, Light = 300, Regular = 400, Medium = 500, SemiBold = 600, Bold = 700, Heavy = 800, Black = 900 }
    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }
    public enum TextWrappingModes { NoWrap, Normal, PreserveWhitespace, PreserveWhitespaceNoWrap }
    public enum TextureMappingOptions { Character, Line, Paragraph, MatchAspect }

    [Serializable]
    public partial struct VertexGradient
    {
        public Color topLeft, topRight, bottomLeft, bottomRight;
        public VertexGradient(Color color) { topLeft = topRight = bottomLeft = bottomRight = color; }
        public VertexGradient(Color color0, Color color1, Color color2, Color color3) { topLeft = color0; topRight = color1; bottomLeft = color2; bottomRight = color3; }
    }

    public partial class TMP_Asset : ScriptableObject { public int hashCode; public Material material; }
    [Serializable] public partial class FaceInfo { public string familyName = ""; public float pointSize = 36, lineHeight = 36, ascentLine = 30, descentLine = -6, baseline; }
    public partial class TMP_FontAsset : TMP_Asset
    {
        public FaceInfo faceInfo = new FaceInfo();
        public List<TMP_FontAsset> fallbackFontAssetTable = new List<TMP_FontAsset>();
        public Font sourceFontFile;
        public static TMP_FontAsset CreateFontAsset(Font font) { var f = CreateInstance<TMP_FontAsset>(); f.sourceFontFile = font; f.name = font != null ? font.name : ""; return f; }
        /// <summary>
        /// HasCharacter and HasCharacters return true for any input in this stub, unlike
        /// TextMeshPro, which looks each character up in the font asset and returns false when it
        /// is missing.
        /// </summary>
        public bool HasCharacter(char c) => true;
        public bool HasCharacters(string text) => true;
    }
    public partial class TMP_SpriteAsset : TMP_Asset { }
    public partial class TMP_ColorGradient : ScriptableObject { public VertexGradient colorGradient; }
    public partial class TMP_StyleSheet : ScriptableObject { }

    public partial struct TMP_CharacterInfo
    {
        public char character; public int index; public bool isVisible; public int lineNumber; public int pageNumber;
        public Vector3 bottomLeft, topLeft, topRight, bottomRight; public float pointSize; public Color32 color; public FontStyles style;
        public float origin, xAdvance, ascender, descender, baseLine; public int vertexIndex, materialReferenceIndex;
    }
    public partial struct TMP_LineInfo { public int characterCount, visibleCharacterCount, firstCharacterIndex, lastCharacterIndex; public float width, lineHeight; }
    public partial struct TMP_WordInfo { public int firstCharacterIndex, lastCharacterIndex, characterCount; public string GetWord() => ""; }
    public partial struct TMP_LinkInfo { public int linkIdFirstCharacterIndex, linkTextfirstCharacterIndex, linkTextLength; public string GetLinkID() => ""; public string GetLinkText() => ""; }
    public partial struct TMP_MeshInfo { public Vector3[] vertices; public Color32[] colors32; public Vector2[] uvs0; public Mesh mesh; }
    public partial class TMP_TextInfo
    {
        public int characterCount, spriteCount, spaceCount, wordCount, linkCount, lineCount, pageCount, materialCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_WordInfo[] wordInfo = new TMP_WordInfo[0];
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[1];
        internal static TMP_TextInfo For(string visible, float size)
        {
            var ti = new TMP_TextInfo { characterCount = visible.Length };
            // In this stub each character sits on one row at a fixed advance of half the point
            // size, whatever its line number, and the mesh arrays stay zeroed. TextMeshPro places
            // each glyph from the font's metrics and the line breaks. Example: at size 36 the
            // third character (i = 2) spans x 36 to 54, from 0 to 36 high.
            ti.characterInfo = visible.Select((c, i) => new TMP_CharacterInfo { character = c, index = i, isVisible = !char.IsWhiteSpace(c), pointSize = size, lineNumber = visible.Take(i).Count(x => x == '\n'),
                bottomLeft = new Vector3(i * size * 0.5f, 0), topRight = new Vector3((i + 1) * size * 0.5f, size), topLeft = new Vector3(i * size * 0.5f, size), bottomRight = new Vector3((i + 1) * size * 0.5f, 0) }).ToArray();
            ti.lineCount = visible.Split('\n').Length;
            ti.spaceCount = visible.Count(c => c == ' ');
            ti.wordCount = visible.Split(new[] { ' ', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
            ti.meshInfo = new[] { new TMP_MeshInfo { vertices = new Vector3[visible.Length * 4], colors32 = new Color32[visible.Length * 4], uvs0 = new Vector2[visible.Length * 4] } };
            return ti;
        }
    }

    /// <summary>Text as a Graphic: keeps text and its settings; sizes are estimated from character count and font size.</summary>
    public abstract partial class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;
        [SerializeField] protected float m_fontSize = 36, m_fontSizeMin = 18, m_fontSizeMax = 72;
        [SerializeField] protected bool m_enableAutoSizing;
        [SerializeField] protected FontStyles m_fontStyle;
        [SerializeField] protected FontWeight m_fontWeight = FontWeight.Regular;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected float m_characterSpacing, m_wordSpacing, m_lineSpacing, m_paragraphSpacing;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected TextWrappingModes m_TextWrappingMode = TextWrappingModes.Normal;
        [SerializeField] protected TextOverflowModes m_overflowMode;
        [SerializeField] protected Vector4 m_margin;
        [SerializeField] protected int m_maxVisibleCharacters = 99999, m_maxVisibleWords = 99999, m_maxVisibleLines = 99999, m_pageToDisplay = 1;
        [SerializeField] protected bool m_enableVertexGradient;
        [SerializeField] protected VertexGradient m_fontColorGradient = new VertexGradient(Color.white);
        [SerializeField] protected Color32 m_faceColor = new Color32(255, 255, 255, 255), m_outlineColor = new Color32(0, 0, 0, 255);
        [SerializeField] protected float m_outlineWidth;
        [SerializeField] protected bool m_isRightToLeft, m_autoSizeTextContainer, m_parseCtrlCharacters = true;
        TMP_TextInfo m_TextInfo;

        public virtual string text { get => m_text; set { if (m_text == (value ?? "")) return; m_text = value ?? ""; m_TextInfo = null; SetVerticesDirty(); OnTextChanged(); } }
        internal virtual void OnTextChanged() { }
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public virtual Material fontSharedMaterial { get => m_sharedMaterial ??= new Material((Shader)null); set => m_sharedMaterial = value; }
        public virtual Material fontMaterial { get => fontSharedMaterial; set => m_sharedMaterial = value; }
        /// <summary>
        /// The setter ignores the materials it is given, unlike TextMeshPro, which assigns them to
        /// the text.
        /// </summary>
        public virtual Material[] fontSharedMaterials { get => new[] { fontSharedMaterial }; set { } }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public float fontSizeMin { get => m_fontSizeMin; set => m_fontSizeMin = value; }
        public float fontSizeMax { get => m_fontSizeMax; set => m_fontSizeMax = value; }
        public bool enableAutoSizing { get => m_enableAutoSizing; set => m_enableAutoSizing = value; }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public FontWeight fontWeight { get => m_fontWeight; set => m_fontWeight = value; }
        public bool isUsingBold => (m_fontStyle & FontStyles.Bold) != 0;
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public HorizontalAlignmentOptions horizontalAlignment { get => (HorizontalAlignmentOptions)((int)m_textAlignment & 0xFF); set => m_textAlignment = (TextAlignmentOptions)(((int)m_textAlignment & 0xFF00) | (int)value); }
        public VerticalAlignmentOptions verticalAlignment { get => (VerticalAlignmentOptions)((int)m_textAlignment & 0xFF00); set => m_textAlignment = (TextAlignmentOptions)(((int)m_textAlignment & 0xFF) | (int)value); }
        public float characterSpacing { get => m_characterSpacing; set => m_characterSpacing = value; }
        public float wordSpacing { get => m_wordSpacing; set => m_wordSpacing = value; }
        public float lineSpacing { get => m_lineSpacing; set => m_lineSpacing = value; }
        public float paragraphSpacing { get => m_paragraphSpacing; set => m_paragraphSpacing = value; }
        public bool richText { get => m_isRichText; set => m_isRichText = value; }
        public TextWrappingModes textWrappingMode { get => m_TextWrappingMode; set => m_TextWrappingMode = value; }
        public bool enableWordWrapping { get => m_TextWrappingMode != TextWrappingModes.NoWrap; set => m_TextWrappingMode = value ? TextWrappingModes.Normal : TextWrappingModes.NoWrap; }
        public TextOverflowModes overflowMode { get => m_overflowMode; set => m_overflowMode = value; }
        public Vector4 margin { get => m_margin; set => m_margin = value; }
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set => m_maxVisibleCharacters = value; }
        public int maxVisibleWords { get => m_maxVisibleWords; set => m_maxVisibleWords = value; }
        public int maxVisibleLines { get => m_maxVisibleLines; set => m_maxVisibleLines = value; }
        public int pageToDisplay { get => m_pageToDisplay; set => m_pageToDisplay = value; }
        public bool enableVertexGradient { get => m_enableVertexGradient; set => m_enableVertexGradient = value; }
        public VertexGradient colorGradient { get => m_fontColorGradient; set => m_fontColorGradient = value; }
        public TMP_ColorGradient colorGradientPreset { get; set; }
        public TMP_SpriteAsset spriteAsset { get; set; }
        public Color32 faceColor { get => m_faceColor; set => m_faceColor = value; }
        public Color32 outlineColor { get => m_outlineColor; set => m_outlineColor = value; }
        public float outlineWidth { get => m_outlineWidth; set => m_outlineWidth = value; }
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }
        public bool isRightToLeftText { get => m_isRightToLeft; set => m_isRightToLeft = value; }
        public bool autoSizeTextContainer { get => m_autoSizeTextContainer; set => m_autoSizeTextContainer = value; }
        public bool parseCtrlCharacters { get => m_parseCtrlCharacters; set => m_parseCtrlCharacters = value; }
        public bool havePropertiesChanged { get; set; }
        /// <summary>
        /// In this stub no text ever reports overflow, and no overflow index is ever set.
        /// TextMeshPro sets these when the text exceeds its container.
        /// </summary>
        public bool isTextOverflowing => false;
        public int firstOverflowCharacterIndex => -1;
        public bool isVolumetricText => false;
        public TMP_TextInfo textInfo => m_TextInfo ??= TMP_TextInfo.For(GetParsedText(), m_fontSize);
        /// <summary>The text as shown: rich-text tags removed, case styles applied.</summary>
        public string GetParsedText()
        {
            var s = m_isRichText ? Regex.Replace(m_text ?? "", @"<[^<>]+>", "") : m_text ?? "";
            if ((m_fontStyle & FontStyles.UpperCase) != 0 || (m_fontStyle & FontStyles.SmallCaps) != 0) s = s.ToUpperInvariant();
            else if ((m_fontStyle & FontStyles.LowerCase) != 0) s = s.ToLowerInvariant();
            return s;
        }
        float CharW => m_fontSize * 0.5f + m_characterSpacing * m_fontSize * 0.01f;
        /// <summary>
        /// Sizes here are estimates, not the glyph measurements TextMeshPro makes. The width is the
        /// longest line's character count times half the font size plus the character spacing as a
        /// percent of the size, plus the margins. Example: "Hello" at size 36 with no spacing or
        /// margin gives 5 × 18 = 90 wide and 1 × 36 × 1.2 = 43.2 high.
        /// </summary>
        public float preferredWidth => GetParsedText().Split('\n').Max(l => l.Length) * CharW + m_margin.x + m_margin.z;
        public float preferredHeight => GetParsedText().Split('\n').Length * m_fontSize * (1.2f + m_lineSpacing * 0.01f) + m_margin.y + m_margin.w;
        public float renderedWidth => preferredWidth;
        public float renderedHeight => preferredHeight;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(preferredWidth, preferredHeight, 0));
        public Bounds textBounds => bounds;
        public Vector2 GetPreferredValues() => new Vector2(preferredWidth, preferredHeight);
        public Vector2 GetPreferredValues(string t) { var k = m_text; m_text = t ?? ""; var v = GetPreferredValues(); m_text = k; return v; }
        /// <summary>
        /// The width and height are ignored in this stub, whereas TextMeshPro lays the text out
        /// within them, for wrapping.
        /// </summary>
        public Vector2 GetPreferredValues(float width, float height) => GetPreferredValues();
        public Vector2 GetPreferredValues(string t, float width, float height) => GetPreferredValues(t);
        public Vector2 GetRenderedValues() => GetPreferredValues();
        public Vector2 GetRenderedValues(bool onlyVisibleCharacters) => GetPreferredValues();
        public TMP_TextInfo GetTextInfo(string t) { var k = m_text; m_text = t ?? ""; m_TextInfo = null; var ti = textInfo; m_text = k; m_TextInfo = null; return ti; }
        /// <summary>
        /// This only drops the cached text info, so textInfo is rebuilt on its next read.
        /// TextMeshPro regenerates the text mesh at once.
        /// </summary>
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { m_TextInfo = null; }
        /// <summary>
        /// These have empty bodies in this stub, whereas in TextMeshPro they update or clear the
        /// text's mesh and vertex data.
        /// </summary>
        public void UpdateMeshPadding() { }
        public void UpdateVertexData() { }
        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags) { }
        public void SetVertices(Vector3[] vertices) { }
        public void ClearMesh() { }
        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;
        public void SetText(string sourceText, float arg0) => text = Format(sourceText, arg0);
        public void SetText(string sourceText, float arg0, float arg1) => text = Format(sourceText, arg0, arg1);
        public void SetText(string sourceText, float arg0, float arg1, float arg2) => text = Format(sourceText, arg0, arg1, arg2);
        public void SetText(System.Text.StringBuilder sb) => text = sb?.ToString();
        public void SetText(char[] chars) => text = chars == null ? "" : new string(chars);
        public void SetCharArray(char[] chars) => SetText(chars);
        /// <summary>TMP's "{0:2}" means two decimals.</summary>
        static string Format(string s, params float[] a) => Regex.Replace(s ?? "", @"\{(\d)(?::(\d))?\}", m =>
        {
            int i = m.Groups[1].Value[0] - '0'; if (i >= a.Length) return m.Value;
            return m.Groups[2].Success ? a[i].ToString("F" + m.Groups[2].Value, CultureInfo.InvariantCulture) : a[i].ToString(CultureInfo.InvariantCulture);
        });
        public static event Action<UnityEngine.Object> OnFontAssetRequest;
        /// <summary>
        /// This stub never raises either event. TextMeshPro raises OnPreRenderText before the text
        /// is rendered.
        /// </summary>
        public event Action<TMP_TextInfo> OnPreRenderText;
    }
    [Flags] public enum TMP_VertexDataUpdateFlags { None = 0, Vertices = 1, Uv0 = 2, Uv2 = 4, Uv4 = 8, Colors32 = 16, All = 255 }

    public partial class TextMeshProUGUI : TMP_Text, ILayoutElement
    {
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0; public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0; public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;
        float ILayoutElement.preferredWidth => preferredWidth;
        float ILayoutElement.preferredHeight => preferredHeight;
    }
    public partial class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public Renderer renderer => GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>();
    }

    public partial class TMP_InputField : Selectable, IPointerClickHandler, ISubmitHandler, ITextInputTarget
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Digit, Integer, Decimal, Alphanumeric, Name, Regex, EmailAddress, CustomValidator }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public partial class SubmitEvent : UnityEvent<string> { }
        [Serializable] public partial class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public partial class SelectionEvent : UnityEvent<string> { }
        [Serializable] public partial class TextSelectionEvent : UnityEvent<string, int, int> { }
        [Serializable] public partial class TouchScreenKeyboardEvent : UnityEvent<TouchScreenKeyboard.Status> { }
        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] protected RectTransform m_TextViewport;
        [SerializeField] ContentType m_ContentType;
        [SerializeField] LineType m_LineType;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] bool m_ReadOnly;
        [SerializeField] protected string m_Text = "";
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent(), m_OnSubmit = new SubmitEvent();
        [SerializeField] SelectionEvent m_OnSelect = new SelectionEvent(), m_OnDeselect = new SelectionEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        bool m_Focused;
        public TMP_Text textComponent { get => m_TextComponent; set => m_TextComponent = value; }
        public Graphic placeholder { get => m_Placeholder; set => m_Placeholder = value; }
        public RectTransform textViewport { get => m_TextViewport; set => m_TextViewport = value; }
        public ContentType contentType { get => m_ContentType; set => m_ContentType = value; }
        public LineType lineType { get => m_LineType; set => m_LineType = value; }
        public InputType inputType { get; set; }
        public CharacterValidation characterValidation { get; set; }
        public TouchScreenKeyboardType keyboardType { get; set; }
        public int characterLimit { get => m_CharacterLimit; set => m_CharacterLimit = value; }
        public bool readOnly { get => m_ReadOnly; set => m_ReadOnly = value; }
        public bool richText { get; set; } = true;
        public bool multiLine => m_LineType != LineType.SingleLine;
        public char asteriskChar { get; set; } = '*';
        public int caretPosition { get; set; }
        public int stringPosition { get => caretPosition; set => caretPosition = value; }
        public int selectionAnchorPosition { get; set; }
        public int selectionFocusPosition { get; set; }
        public Color caretColor { get; set; } = Color.black;
        public bool customCaretColor { get; set; }
        public Color selectionColor { get; set; }
        public float pointSize { get; set; } = 14;
        public TMP_FontAsset fontAsset { get; set; }
        public bool shouldHideMobileInput { get; set; }
        public bool shouldHideSoftKeyboard { get; set; }
        public bool onFocusSelectAll { get; set; } = true;
        public bool resetOnDeActivation { get; set; } = true;
        public bool restoreOriginalTextOnEscape { get; set; } = true;
        public OnValidateInput onValidateInput { get; set; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public SubmitEvent onSubmit { get => m_OnSubmit; set => m_OnSubmit = value; }
        public SelectionEvent onSelect { get => m_OnSelect; set => m_OnSelect = value; }
        public SelectionEvent onDeselect { get => m_OnDeselect; set => m_OnDeselect = value; }
        public TextSelectionEvent onTextSelection { get; set; } = new TextSelectionEvent();
        public TextSelectionEvent onEndTextSelection { get; set; } = new TextSelectionEvent();
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public TouchScreenKeyboardEvent onTouchScreenKeyboardStatusChanged { get; set; } = new TouchScreenKeyboardEvent();
        public bool isFocused => m_Focused;
        public string text { get => m_Text; set => SetText(value, true); }
        public void SetTextWithoutNotify(string input) => SetText(input, false);
        void SetText(string value, bool notify)
        {
            value = value ?? "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value; caretPosition = value.Length;
            if (m_TextComponent != null) m_TextComponent.text = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin ? new string(asteriskChar, value.Length) : value;
            if (m_Placeholder != null) m_Placeholder.enabled = value.Length == 0;
            if (notify) m_OnValueChanged.Invoke(m_Text);
        }
        void ITextInputTarget.TypeText(string s)
        {
            if (m_ReadOnly || !IsInteractable()) return;
            var validate = onValidateInput;
            SetText(TextTyping.Type(m_Text, s, (UnityEngine.UI.InputField.ContentType)(int)m_ContentType, multiLine, m_CharacterLimit,
                validate == null ? (Func<string, int, char, char>)null : (t, i, c) => validate(t, i, c)), true);
        }
        void ITextInputTarget.Submit()
        {
            if (!m_Focused) return;
            m_OnSubmit.Invoke(m_Text);
            DeactivateInputField();
        }
        /// <summary>
        /// Focus takes effect at once in this stub. TextMeshPro's input field defers activation to
        /// its next update.
        /// </summary>
        public void ActivateInputField() { if (IsActive() && IsInteractable() && !m_Focused) { m_Focused = true; if (EventSystem.current.currentSelectedGameObject != gameObject) EventSystem.current.SetSelectedGameObject(gameObject); } }
        public void DeactivateInputField(bool clearSelection = false) { if (!m_Focused) return; m_Focused = false; m_OnEndEdit.Invoke(m_Text); }
        public void ForceLabelUpdate() { }
        public void MoveTextEnd(bool shift) => caretPosition = m_Text.Length;
        public void MoveTextStart(bool shift) => caretPosition = 0;
        public void SetGlobalPointSize(float size) => pointSize = size;
        public void SetGlobalFontAsset(TMP_FontAsset f) => fontAsset = f;
        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); m_OnSelect.Invoke(m_Text); ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); m_OnDeselect.Invoke(m_Text); base.OnDeselect(eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
        public virtual void OnSubmit(BaseEventData eventData) => ActivateInputField();
    }

    public partial class TMP_Dropdown : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public partial class OptionData
        {
            [SerializeField] string m_Text; [SerializeField] Sprite m_Image;
            public OptionData() { } public OptionData(string text) { m_Text = text; } public OptionData(Sprite image) { m_Image = image; } public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }
            public string text { get => m_Text; set => m_Text = value; }
            public Sprite image { get => m_Image; set => m_Image = value; }
        }
        [Serializable] public partial class OptionDataList { [SerializeField] List<OptionData> m_Options = new List<OptionData>(); public List<OptionData> options { get => m_Options; set => m_Options = value; } }
        [Serializable] public partial class DropdownEvent : UnityEvent<int> { }
        [SerializeField] RectTransform m_Template;
        [SerializeField] TMP_Text m_CaptionText;
        [SerializeField] Image m_CaptionImage;
        [SerializeField] TMP_Text m_ItemText;
        [SerializeField] Image m_ItemImage;
        [SerializeField] int m_Value;
        [SerializeField] OptionDataList m_Options = new OptionDataList();
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
        public RectTransform template { get => m_Template; set => m_Template = value; }
        public TMP_Text captionText { get => m_CaptionText; set => m_CaptionText = value; }
        public Image captionImage { get => m_CaptionImage; set => m_CaptionImage = value; }
        public TMP_Text itemText { get => m_ItemText; set => m_ItemText = value; }
        public Image itemImage { get => m_ItemImage; set => m_ItemImage = value; }
        public List<OptionData> options { get => m_Options.options; set { m_Options.options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public int value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(int input) => Set(input, false);
        void Set(int v, bool notify)
        {
            if (options.Count == 0) { m_Value = 0; return; }
            v = Mathf.Clamp(v, 0, options.Count - 1);
            bool changed = m_Value != v; m_Value = v; RefreshShownValue();
            if (changed && notify) m_OnValueChanged.Invoke(m_Value);
        }
        public void RefreshShownValue()
        {
            var o = m_Value >= 0 && m_Value < options.Count ? options[m_Value] : null;
            if (m_CaptionText != null) m_CaptionText.text = o?.text ?? "";
            if (m_CaptionImage != null) m_CaptionImage.sprite = o?.image;
        }
        public void AddOptions(List<OptionData> o) { options.AddRange(o); RefreshShownValue(); }
        public void AddOptions(List<string> o) { options.AddRange(o.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void AddOptions(List<Sprite> o) { options.AddRange(o.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }
        public bool IsExpanded { get; private set; }
        /// <summary>
        /// Show only sets a flag here, while TextMeshPro builds the visible option list from the
        /// template.
        /// </summary>
        public void Show() { IsExpanded = true; }
        public void Hide() { IsExpanded = false; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) Show(); }
        public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && IsInteractable()) Show(); }
    }

    public static partial class TMP_Settings
    {
        public static TMP_FontAsset defaultFontAsset { get; set; }
        /// <summary>
        /// This stub gives a fixed 36, whereas TextMeshPro reads the default size from its settings
        /// asset.
        /// </summary>
        public static float defaultFontSize => 36;
    }
    public static partial class TMPro_EventManager
    {
        public static readonly FastAction<bool, UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<bool, UnityEngine.Object>();
    }
    public partial class FastAction<A, B>
    {
        readonly List<Action<A, B>> m_List = new List<Action<A, B>>();
        public void Add(Action<A, B> a) => m_List.Add(a);
        public void Remove(Action<A, B> a) => m_List.Remove(a);
        public void Call(A a, B b) { foreach (var x in m_List.ToArray()) x(a, b); }
    }
}

namespace UnityEngine
{
    public partial class TouchScreenKeyboard
    {
        public enum Status { Visible, Done, Canceled, LostFocus }
        /// <summary>
        /// This stub reports no on-screen keyboard support on any platform, and Open shows nothing,
        /// unlike Unity on devices with an on-screen keyboard.
        /// </summary>
        public static bool isSupported => false;
        public static bool visible => false;
        public string text { get; set; } = "";
        public bool active { get; set; }
        /// <summary>
        /// The status here is always Done, whereas Unity reports the keyboard's actual state.
        /// </summary>
        public Status status => Status.Done;
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default) => new TouchScreenKeyboard { text = text ?? "" };
    }
}
