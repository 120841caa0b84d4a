/*
 * Button component that reskins itself through a GeneralButtonSkinner whenever its interaction
 * state changes. Start initializes it only when the selector is non-empty and does the first skin
 * pass; after that each select, deselect, pointer down, up, enter and exit event updates a state
 * flag and reapplies the whole skin, as does a change of interactability on this button. Until
 * Start has run with a selector, every event is ignored, IsInteractable reports false and
 * TryGetButton gives no button.
 */
using DorbeDex.UI;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using CoreStyle;

namespace CoreSkin
{
    public class SkinnableButton : MonoBehaviour, ISkinnableGeneralButton, ISelectHandler, IDeselectHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        #region Variables

        /// <summary>
        /// Set only in Start when a selector is present; gates every event handler and the button
        /// accessors.
        /// </summary>
        private bool m_initialized;

        #endregion Variables


        #region Properties

        /// <summary>
        /// An empty selector leaves the button unskinned and makes the handlers below do nothing.
        /// </summary>
        [field: Header("ID")]
        [field: Tooltip("The element's style ID")]
        [field: SerializeField]
        public string Selector { get; private set; } = "StandardResponseButton";

        [field: Tooltip("The element that will get reskinned")]
        [field: SerializeField]
        public Button Button { get; private set; }

        [field: Header("Label Text & Icon")]
        [field: Tooltip("The main text field (TMP)")]
        [field: SerializeField]
        public TMP_Text TextField { get; private set; }

        [field: Tooltip("The main text field (legacy)")]
        [field: SerializeField]
        public Text LegacyTextField { get; private set; }

        [field: Tooltip("The icon field")]
        [field: SerializeField]
        public Image Icon { get; private set; }

        [field: Tooltip("The object that contains the button's text and icon")]
        [field: SerializeField]
        public HorizontalLayoutGroup LabelContainer { get; private set; }

        [field: Tooltip("If true, applying a style with no icon sprite will clear whatever sprite is already in the prefab.\n\nIf false, a style with no icon sprite will not touch the existing icon.")]
        [field: SerializeField]
        public bool EmptyIconStyleClearsExisting { get; private set; } = true;

        [field: Header("Main Graphic")]
        [field: Tooltip("The object that contains the \"physical\" button (excluding the drop shadow). This is the object that gets pushed down on press.")]
        [field: SerializeField]
        public RectTransform Root { get; private set; }

        [field: Tooltip("The object that contains the element's fill.")]
        [field: SerializeField]
        public CoreUIGradient Fill { get; private set; }

        [field: Tooltip("The object that contains the element's outline.")]
        [field: SerializeField]
        public CoreUIGradient Stroke { get; private set; }

        [field: Tooltip("An optional mesh effect.\n\nAdd the MeshEffect component to ANY image in the button and assign it to this field; it will automatically be replicated on ALL images in the button.\n\nNOTE: You cannot have both a sprite and a mesh effect.")]
        [field: Space]
        [field: SerializeField]
        public GarrerixButtonMeshEffect MeshEffect { get; private set; }

        [field: Header("Lighting FX")]
        [field: Tooltip("The object that contains the element's drop shadow")]
        [field: SerializeField]
        public Image DropShadow { get; private set; }

        [field: Tooltip("The object that contains the element's inner shadow")]
        [field: SerializeField]
        public Image InnerShadow { get; private set; }

        [field: Tooltip("Graphical highlight")]
        [field: SerializeField]
        public Image Shine { get; private set; }

        [field: Header("Pattern Overlay")]
        [field: Tooltip("The object that contains the pattern overlay")]
        [field: SerializeField]
        public CoreUIGradient Pattern { get; private set; }

        /// <summary>
        /// These three flags change only through the event handlers below and are read-only outside
        /// this class.
        /// </summary>
        public bool IsSelected { get; private set; } = false;

        public bool PointerIsIn { get; private set; } = false;

        public bool PointerIsDown { get; private set; } = false;

        /// <summary>
        /// The &amp;&amp; short-circuits, so Button is not touched until Start has set
        /// m_initialized; before that the result is false even for an interactable button.
        /// </summary>
        public bool IsInteractable => m_initialized && Button.GetInteractable();

        #endregion Properties


        #region Variables

        /// <summary>
        /// One skinner instance per button, reused for every reapply.
        /// </summary>
        private readonly ISkinner m_skinner = new GeneralButtonSkinner();

        #endregion Variables


        #region Unity Lifecycle

        /// <summary>
        /// The interactable-change event is static and shared by all buttons, so the handler is
        /// added while enabled and removed on disable, keeping disabled or destroyed buttons from
        /// receiving it.
        /// </summary>
        private void OnEnable()
        {
            ButtonExtensions.OnButtonInteractableChange += OnButtonInteractableChange;
        }

        private void OnDisable()
        {
            ButtonExtensions.OnButtonInteractableChange -= OnButtonInteractableChange;
        }

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            // Set before the first ApplySkin so that TryGetButton and IsInteractable already
            // succeed during that pass.
            m_initialized = true;
            m_skinner.ApplySkin(this);
        }

        #endregion Unity Lifecycle


        #region UI Events

        /// <summary>
        /// Each handler below follows one pattern: ignore the event before initialization, update
        /// the matching flag, then run the full skin pass again rather than a partial update.
        /// </summary>
        public void OnSelect(BaseEventData eventData)
        {
            if (!m_initialized)
                return;

            IsSelected = true;
            m_skinner.ApplySkin(this);
        }

        public void OnDeselect(BaseEventData eventData)
        {
            if (!m_initialized)
                return;

            IsSelected = false;
            m_skinner.ApplySkin(this);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!m_initialized)
                return;

            PointerIsDown = true;
            m_skinner.ApplySkin(this);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!m_initialized)
                return;

            PointerIsDown = false;
            m_skinner.ApplySkin(this);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!m_initialized)
                return;

            PointerIsIn = true;
            m_skinner.ApplySkin(this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!m_initialized)
                return;

            PointerIsIn = false;
            m_skinner.ApplySkin(this);
        }

        private void OnButtonInteractableChange(Button button, bool a)
        {
            if (!m_initialized)
                return;

            // The event fires for any button's change, so only changes on this component's Button
            // trigger a reskin; the new value itself is not stored here.
            if (button != Button)
                return;

            m_skinner.ApplySkin(this);
        }

        #endregion UI Events


        #region ISkinnableGeneralButton Interface Methods

        /// <summary>
        /// Returns false with a null button until Start has initialized the component.
        /// </summary>
        public bool TryGetButton(out Button button)
        {
            if (!m_initialized)
            {
                button = null;
                return false;
            }

            button = Button;
            return true;
        }

        #endregion ISkinnableGeneralButton Interface Methods
    }
}
