/*
 * Drives a layered UI button made of shadow, highlight, face and text, alongside a required Unity
 * Button. Start forwards the Button's clicks to clickEvent and can add a click sound. Pointer down
 * and up move the face container vertically so the button looks pressed and then released. Pointer
 * enter can play a hover sound and invokes hoverEvent. The per-state colors and alphas are filled
 * in from outside, for example by CoreStyledExtendedButton, and ApplyStyle then paints the
 * normal-state colors onto the images and text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

namespace CoreStyle {

    [RequireComponent(typeof(Button))]
    public class CoreExtendedButton : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler, IPointerClickHandler {

        public int index;

        public Transform container;
        public Transform faceContainer;

        public float offsetNormal = 0;
        public float offsetPressed = 5;

        public CoreUIGradient gradient;

        public Image imageShadow;
        public Image imageHighlight;
        public Image imageFace;

        public TMP_Text text;

        /// <summary>
        /// When left unassigned in the inspector, Start fills this from the required Button on the
        /// same object.
        /// </summary>
        public Button _button;

        public bool useHoverSound = true;
        public bool useClickSound = true;

        public UnityEvent clickEvent;
        public UnityEvent hoverEvent;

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

        public float alphaNormal = 1.0f;
        public float alphaDisabled = 0.25f;

        /// <summary>
        /// Paints only the normal-state colors onto the shadow, highlight and face images and the
        /// text. The hover, pressed and disabled colors and the alphas are stored but not used by
        /// this method.
        /// </summary>
        public void ApplyStyle() {
            imageShadow.color = colorShadow;
            imageHighlight.color = colorHighlight;
            imageFace.color = colorFaceNormal;

            text.color = colorTextNormal;
        }

        public AudioClip hoverSound;
        public AudioClip clickSound;
        public AudioSource soundSource;
        /// <summary>
        /// Master switch. A sound plays only when this flag and the matching useHoverSound or
        /// useClickSound flag are both true.
        /// </summary>
        public bool enableButtonSounds;

        /// <summary>
        /// Listeners are added only once, here. Changing the sound flags after Start does not add
        /// or remove the click-sound listener.
        /// </summary>
        void Start() {
            // Bind click action to clickEvent
            if(_button == null) {
                _button = gameObject.GetComponent<Button>();
            }

            _button.onClick.AddListener(() => {
                clickEvent.Invoke();
            });

            if(enableButtonSounds && useClickSound) {
                // Bind click sound to clickSound
                _button.onClick.AddListener(() => {
                    soundSource.PlayOneShot(clickSound);
                });
            }
        }

        public void ShowHover() {

        }
        public void ShowPressed() {
            // Shifts both the top and bottom edges of the face down by offsetPressed, so height
            // and horizontal offsets stay the same. For example, offsetPressed 5 sets both
            // offsetMax.y and offsetMin.y to -5. faceContainer must be a RectTransform.
            RectTransform rectTransform = faceContainer as RectTransform;
            rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, -offsetPressed);
            rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, -offsetPressed);
        }
        public void ShowNormal() {
            // Sets both vertical offsets back to offsetNormal (0 by default), which undoes
            // ShowPressed.
            RectTransform rectTransform = faceContainer as RectTransform;
            rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, offsetNormal);
            rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, offsetNormal);
        }

        public void OnPointerDown(PointerEventData eventData) {
            ShowPressed();
        }

        public void OnPointerUp(PointerEventData eventData) {
            ShowNormal();
        }

        public void OnPointerClick(PointerEventData eventData) {
        }

        public void OnPointerEnter(PointerEventData eventData) {
            // A non-interactable button plays no hover sound, but hoverEvent below still fires.
            if(enableButtonSounds && useHoverSound && _button.interactable) {
                soundSource.PlayOneShot(hoverSound);
            }

            hoverEvent.Invoke();
            isPointerOn = true;
        }

        public void OnPointerExit(PointerEventData eventData) {
            isPointerOn = false;
        }

        /// <summary>
        /// Tracks whether the pointer is over the button: set on enter, cleared on exit.
        /// </summary>
        bool isPointerOn;
    }
}
