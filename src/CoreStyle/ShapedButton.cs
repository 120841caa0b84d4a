/*
 * Drives a layered button built from a LeanBox shadow, border, fill and optional pressed fill,
 * plus a text label. Pressing moves the face container down by offsetPressed and, when a pressed
 * fill exists, hides the normal fill; releasing restores both. Clicks reach clickEvent through the
 * Button's onClick. They can come from the mouse or from any keyboard key, which Update turns into
 * a click with a half-second cooldown. Colors are pushed to the layers by ApplyStyle, which
 * StyledShapedButton calls after copying a style asset onto the public fields.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Lean.Gui;
using TMPro;

namespace CoreStyle
{
    [RequireComponent(typeof(Button))]
    public class ShapedButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler

    {

        public int index;
        public Transform container;
        public Transform faceContainer;
        public float offsetNormal = 0;
        public float offsetPressed = 5;


        public bool useHoverSound = true;
        public bool useClickSound = true;

        [Header("Style")]
        public Color colorTextNormal = Color.black;
        public Color colorTextHover = Color.gray;
        public Color colorTextPressed = Color.white;
        public Color colorTextDisabled = Color.gray;



        public Color colorFillNormal = Color.white;
        public Color colorFillHover = Color.white;
        public Color colorFillPressed = Color.white;
        public Color colorFillDisabled = Color.white;

        public Color colorBorder = Color.white;
        public Color colorBorderDisabled = Color.white;

        public Color colorShadow = Color.black;
        public Color colorShadowDisabled = Color.black;

        public float alphaNormal = 1;
        public float alphaDisabled = 0.25f;

        public Color colorPressed = Color.white;

        public CoreUIGradient gradient;

        public CoreUIGradient gradientPressed;

        public LeanBox shadow;

        public LeanBox fill;

        public LeanBox fillPressed;

        public LeanBox border;



        public TMP_Text text;

        public Button _button;

        public UnityEvent clickEvent;
        public UnityEvent hoverEvent;
        public AudioClip hoverSound;
        public AudioClip clickSound;

        public AudioSource soundSource;
        public bool enableButtonSounds;

        bool isPointerOn;


        /// <summary>
        /// Writes only the normal-state colors to the layers. The hover, pressed, disabled and
        /// alpha fields are not read here.
        /// </summary>
        public void ApplyStyle()
        {
            shadow.color = colorShadow;
            border.color = colorBorder;
            fill.color = colorFillNormal;
            text.color = colorTextNormal;
            if (fillPressed != null)
            {
                fillPressed.color = colorPressed;
            }
        }

        private bool IsOnlyKeyboardKeyPressed()
        {
            // A mouse button press this frame rules out a keyboard trigger, even if a key was also
            // pressed.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
            {
                return false;
            }
            else return Input.anyKeyDown;

        }


        // Start is called before the first frame update
        void Start()
        {
            if (_button == null)
            {
                _button = this.gameObject.GetComponent<Button>();
            }
            // The lambda invokes clickEvent at click time, so listeners added to clickEvent later
            // still run.
            _button.onClick.AddListener(() =>
          {
              clickEvent.Invoke();
          });
            // The click sound is hooked only if sounds are enabled when Start runs. Toggling
            // enableButtonSounds afterwards does not add or remove it.
            if (enableButtonSounds && useClickSound)
            {
                _button.onClick.AddListener(() =>
                {
                    soundSource.PlayOneShot(clickSound);
                });
            }
        }

        //code for executing keyboard logic 
        static float keyDelay = 0.5f;
        /// <summary>
        /// Countdown shared by the keyboard trigger and the pressed look. It starts at 0.5 seconds,
        /// so keys in the first half second are ignored. After each key press it restarts, and the
        /// face returns to normal when it runs out.
        /// </summary>
        float time = keyDelay;


        // Update is called once per frame
        void Update()
        {
            if (time > 0)
            {
                time -= Time.deltaTime;
                // keyPressShown makes sure only a press started by the keyboard is released here,
                // not one started by the pointer.
                if (time <= 0 && keyPressShown)
                {
                    keyPressShown = false;
                    ShowNormal();
                }
            }
            // Once spent, time stays at or below zero, so the first key after the cooldown
            // triggers at once. Keys pressed during the 0.5 seconds are ignored.
            if (time <= 0 && _button.interactable && IsOnlyKeyboardKeyPressed())
            {
                time = keyDelay;
                ShowPressed();
                keyPressShown = true;
                _button.onClick.Invoke();
                isKeyboardEnabled = false;
            }
        }

        private bool isKeyboardEnabled = false;
        private bool keyPressShown = false;

        public void ShowHover()
        {
        }

        public void ShowPressed()
        {
            RectTransform rectTransform = faceContainer as RectTransform;
            // Both offsets shift by the same amount, which moves the face down without resizing
            // it. With offsetPressed 5, both become -5. faceContainer must be a RectTransform.
            rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, -offsetPressed);
            rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, -offsetPressed);
            if (fillPressed != null)
            {
                fill.gameObject.SetActive(false);
            }
        }

        public void ShowNormal()
        {
            RectTransform rectTransform = faceContainer as RectTransform;
            rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, offsetNormal);
            rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, offsetNormal);

            if (fillPressed != null)
            {
                fill.gameObject.SetActive(true);
            }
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
            // MouseClick is handled by Button Onclick
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // The hover sound plays only for an interactable button, but hoverEvent fires either
            // way.
            if (enableButtonSounds)
            {
                if (useHoverSound && _button.interactable)
                {
                    soundSource.PlayOneShot(hoverSound);
                }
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
