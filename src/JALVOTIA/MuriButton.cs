/*
 * Wraps a Unity Button with pressed-face motion, hover and click events, and optional sounds.
 * Start forwards the Button's onClick to clickEvent and, when enabled, to a click sound. Pointer
 * down and up slide faceContainer between the pressed and normal offsets. Pointer enter plays the
 * hover sound and raises hoverEvent, and enter and exit keep isPointerOn up to date.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;

namespace JALVOTIA
{
    /// <summary>
    /// Custom button based on unity's default button. (faster to set up then having to add separate components)
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class MuriButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public int index;

        public Transform container;
        public Transform faceContainer;
        public float offsetPressed = 5f;
        public float offsetNormal;
        public UIGradient gradient;
        public Image imageShadow;
        public Image imageHighlight;
        public Image imageFace;
        public TMP_Text text;
        public TMP_Text hoverText;
        public Button _button;

        public UnityEvent clickEvent;
        public UnityEvent hoverEvent;

        public AudioClip hoverSound;
        public AudioClip clickSound;
        public bool useHoverSound = true;
        public bool useClickSound = true;
        public AudioSource soundSource;
        public bool enableButtonSounds;

        [Header("Style")]
        public Color colorTextNormal = Color.black;
        public Color colorTextHover = Color.gray;
        public Color colorTextPressed = Color.white;
        public Color colorTextDisabled = Color.gray;
        public Color colorFaceNormal = Color.white;
        public Color colorFaceHover = Color.white;
        public Color colorFacePressed = Color.white;
        public Color colorFaceDisabled = Color.white;
        public Color colorHighlight = Color.white;
        public Color colorHighlightDisabled = Color.white;
        public Color colorShadow = Color.black;
        public Color colorShadowDisabled = Color.black;
        public float alphaNormal = 1f;
        public float alphaDisabled = 0.25f;

        private bool isPointerOn;

        private void Start()
        {
            // RequireComponent guarantees a Button on this object, so this lookup finds one when
            // none was assigned in the inspector.
            if (_button == null)
            {
                _button = gameObject.GetComponent<Button>();
            }
            _button.onClick.AddListener(() => {
                clickEvent.Invoke();
            });

            // The click-sound check runs only once, here, so changing enableButtonSounds or
            // useClickSound after Start neither adds nor removes the click sound; the hover sound
            // checks its flags on every pointer enter.
            if (enableButtonSounds && useClickSound) // add sounds
            {
                _button.onClick.AddListener(() => {
                    soundSource.PlayOneShot(clickSound);
                });
            }
        }

        public void ShowHover()
        {
        }

        public void ShowPressed()
        {
            // faceContainer must be a RectTransform, or the cast yields null and the next line
            // throws. Both vertical offsets get the same value, so the face moves without changing
            // height: with offsetPressed 5, its top and bottom edges each sit 5 units below their
            // anchors.
            RectTransform rt = faceContainer as RectTransform;
            rt.offsetMax = new Vector2(rt.offsetMax.x, -offsetPressed);
            rt.offsetMin = new Vector2(rt.offsetMin.x, -offsetPressed);
        }

        public void ShowNormal()
        {
            RectTransform rt = faceContainer as RectTransform;
            rt.offsetMax = new Vector2(rt.offsetMax.x, offsetNormal);
            rt.offsetMin = new Vector2(rt.offsetMin.x, offsetNormal);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            ShowPressed();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            ShowNormal();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // A non-interactable button plays no hover sound, but hoverEvent still fires.
            if (enableButtonSounds && useHoverSound && _button.interactable) // add sounds
            {
                soundSource.PlayOneShot(hoverSound);
            }

            hoverEvent.Invoke();

            isPointerOn = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            isPointerOn = false;
        }
    }
}
