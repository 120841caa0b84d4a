/*
 * Skins a GeneralResponseButton once in Start, then recolors it whenever the button reports a
 * state change. The state handed to the skinner is picked from the button's flags, with disabled
 * first, then pressed, then highlighted, then normal. Events arriving before a successful Start,
 * or with an empty selector, are ignored.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace CoreSkin
{
    public class SkinnableGeneralResponseButton : MonoBehaviour, ISkinnableGeneralResponseButton
    {
        #region Properties

        [field: Tooltip("Skin selector for this button instance.")]
        [field: SerializeField]
        public string Selector { get; private set; } = "DefaultGeneralResponseButton";

        [field: Tooltip("Reference to the target GeneralResponseButton component.")]
        [field: SerializeField]
        public GeneralResponseButton GeneralResponseButton { get; private set; }

        #endregion Properties


        #region Variables

        private bool m_initialized;
        private ISkinner m_skinner = new GeneralResponseButtonSkinner();
        /// <summary>
        /// Typed view of m_skinner filled in Start, used to call RecolorForState on the concrete
        /// type.
        /// </summary>
        private GeneralResponseButtonSkinner m_generalResponseButtonSkinner;

        #endregion Variables


        #region Unity Lifecycle

        /// <summary>
        /// Subscription happens before Start, so the m_initialized guard in OnStateChange keeps
        /// early events away from the still-null typed skinner.
        /// </summary>
        private void OnEnable()
        {
            if (GeneralResponseButton == null)
                return;

            GeneralResponseButton.OnStateChange += OnStateChange;
        }

        private void OnDisable()
        {
            if (GeneralResponseButton == null)
                return;

            GeneralResponseButton.OnStateChange -= OnStateChange;
        }

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            m_generalResponseButtonSkinner = m_skinner as GeneralResponseButtonSkinner;
            // A failed cast leaves the component uninitialized, so later state changes are
            // ignored.
            if (m_generalResponseButtonSkinner == null)
                return;

            m_initialized = true;
            m_generalResponseButtonSkinner.ApplySkin(this);
        }

        #endregion Unity Lifecycle


        #region Button Events

        private void OnStateChange(GeneralResponseButton responseButton)
        {
            if (!m_initialized)
                return;

            // Checks run from highest priority down: a button that is pressed but not interactable
            // becomes Disabled, and one both pressed and highlighted becomes Pressed.
            if (!responseButton.IsInteractable)
            {
                m_generalResponseButtonSkinner.RecolorForState(responseButton, GeneralResponseButtonState.Disabled);
                return;
            }

            if (responseButton.IsPressed)
            {
                m_generalResponseButtonSkinner.RecolorForState(responseButton, GeneralResponseButtonState.Pressed);
                return;
            }

            if (responseButton.IsHighlighted)
            {
                m_generalResponseButtonSkinner.RecolorForState(responseButton, GeneralResponseButtonState.Highlighted);
                return;
            }

            m_generalResponseButtonSkinner.RecolorForState(responseButton, GeneralResponseButtonState.Normal);
        }

        #endregion Button Events
    }
}
