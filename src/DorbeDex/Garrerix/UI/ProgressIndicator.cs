/*
 * Static front for the single HUD progress indicator, whose instance is stored in Awake. It shows
 * a radial fill ring with a colour mode, splits the ring into sections with masks, and shows the
 * level number with a ripple on level up. It also flashes the centre circle as a red warning and
 * shows up to three hearts. Every static member goes through the instance, so none may run before
 * Awake, and a later-awakened copy replaces the earlier one.
 */
using UnityEngine.UI;
using UnityEngine;

namespace DorbeDex.Garrerix.UI
{
    public class ProgressIndicator : MonoBehaviour
    {

        [SerializeField] private Image heart1;
        [SerializeField] private Image heart2;
        [SerializeField] private Image heart3;
        [SerializeField] private GameObject maskPrefab;
        [SerializeField] private RectTransform maskContainer;
        [SerializeField] private RectTransform progressIndicatorBody;
        [SerializeField] private Image fillRing;
        [SerializeField] private Gradient defaultFillColors;

        [SerializeField] private GameObject radial;
        [SerializeField] private Text nLevel;
        [SerializeField] private GameObject centerCircle;

        private bool toggleRadial;
        private Color transp;
        private Image circle;

        private Image centerCircleImg;
        private float flashTime;
        private int currentLevel;

        private static ProgressIndicator instance;
        public static int CurrentLevel { get { return instance.currentLevel; } }
        /// <summary>
        /// Image.fillAmount keeps the value in 0 to 1. In Dynamic mode the ring is also recoloured
        /// from the gradient at the new fill.
        /// </summary>
        public static float progressAmount
        {
            get { return instance.fillRing.fillAmount; }
            set
            {
                instance.fillRing.fillAmount = value;
                if (instance.currentColor == ProgressColor.Dynamic)
                    instance.fillRing.color = ToColor(ProgressColor.Dynamic, value);
            }
        }

        /// <summary>
        /// Write-only. It stores the mode and recolours the ring at once, using the current fill
        /// for Dynamic.
        /// </summary>
        public static ProgressColor color
        {
            set
            {
                instance.currentColor = value;
                instance.fillRing.color = ToColor(value, progressAmount);
            }
        }

        /// <summary>
        /// Clamped to 0 to 8. The body is first moved to the root because hiding a mask hides its
        /// children. Existing children of maskContainer are reused, and extra masks are created
        /// under the previous mask. Each mask gets a local z angle of 360 / count, for example 90
        /// degrees for 4. The body ends under the last mask, or under maskContainer when the count
        /// is 0.
        /// </summary>
        public static int numSections
        {
            get { return instance._numSections; }
            set
            {
                value = Mathf.Clamp(value, 0, 8);
                instance._numSections = value;
                instance.progressIndicatorBody.SetParent(instance.transform);
                for (int i = 0; i < instance.maskContainer.childCount; i++)
                    instance.maskContainer.GetChild(i).gameObject.SetActive(false);
                Transform mask = instance.maskContainer;
                for (int i = 0; i < value; i++)
                {
                    if (i < instance.maskContainer.childCount)
                    {
                        mask = instance.maskContainer.GetChild(i);
                        mask.gameObject.SetActive(true);
                    }
                    else
                    {
                        mask = Instantiate(instance.maskPrefab, mask, false).transform;
                    }
                    mask.localEulerAngles = new Vector3(0f, 0f, 360f / value);
                }
                instance.progressIndicatorBody.SetParent(mask);
            }
        }

        private int _numSections;

        void Awake()
        {
            instance = this;

            centerCircleImg = centerCircle.GetComponent<Image>();
            // Starts from the radial image's own colour. Update fades its alpha and restores it to
            // 1 after each ripple.
            transp = radial.GetComponent<Image>().color;
            circle = radial.GetComponent<Image>();
            toggleRadial = false;
            radial.SetActive(false);
            fillRing.fillAmount = 0f;
        }
        private void Update()
        {
            // Each ripple loses 1 alpha per second while its scale grows by 2 per second. From
            // alpha 1 it ends after about 0.9 s, then scale, alpha and visibility are reset.
            if (toggleRadial == true)
            {
                transp.a -= Time.deltaTime;
                circle.color = transp;
                radial.transform.localScale += new Vector3(2f, 2f, 0.0f) * Time.deltaTime;
                if (transp.a < .1f)
                {
                    transp.a = 1f;
                    toggleRadial = false;
                    radial.transform.localScale = Vector3.one;
                    radial.SetActive(false);
                }
            }

            if(flashTime > 0)
            { // ShowRedIndicator sets flash time to 0.01f to start the flashing
                // PingPong over one second fades the circle from white to clear and back. For
                // example, it is half clear at 0.5 s, clear at 1 s and white again at 2 s,
                // repeating until ShowRedIndicator(false).
                Color lerpedColor = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f) /* white with alpha 0 */ , Mathf.PingPong(flashTime+=Time.deltaTime, 1.0f));
                centerCircleImg.color = lerpedColor;
            }
        }
        /// <summary>
        /// The fixed colours ignore progress. Dynamic samples the gradient at the fill, for example
        /// its midpoint at 0.5.
        /// </summary>
        private static Color ToColor(ProgressColor progressColor, float progress)
        {
            switch (progressColor)
            {
                case ProgressColor.Red:
                    return new Color(1f, 0.337f, 0);
                case ProgressColor.Green:
                    return new Color(0.337f, 1f, 0.337f);
                case ProgressColor.Yellow:
                    return new Color(1f, 1f, 0.337f);
                case ProgressColor.Hidden:
                    return Color.clear;
                case ProgressColor.Dynamic:
                    return instance.defaultFillColors.Evaluate(progress);
                default:
                    Debug.LogError(string.Format("Error: Unrecognized ProgressColor \"{0}\"", progressColor));
                    return Color.black;
            }
        }

        /// <summary>
        /// Only a level up plays the expanding ripple. LevelDown and SetLevelValue just change the
        /// number.
        /// </summary>
        public static void LevelUp(int newLevel)
        {
            instance.radial.SetActive(true);
            instance.toggleRadial = true;
            instance.currentLevel = newLevel;
            instance.nLevel.text = newLevel.ToString();
        }
        public static void LevelDown(int newLevel)
        {
            instance.currentLevel = newLevel;
            instance.nLevel.text = newLevel.ToString();
        }
        public static void SetLevelValue(int newLevel)
        {
            instance.currentLevel = newLevel;
            instance.nLevel.text = newLevel.ToString();
        }
        public static void Hide()
        {
            instance.gameObject.SetActive(false);
        }
        public static void Show()
        {
            instance.gameObject.SetActive(true);
        }
        /// <summary>
        /// Passing false stops the flashing and puts the circle back to solid white.
        /// </summary>
        public static void ShowRedIndicator(bool isRed)
        {
            if (isRed == true)
            {
                instance.flashTime = 0.01f;
                return;
            }
            instance.centerCircleImg.color = Color.white;
            instance.flashTime = 0;
        }

        /// <summary>
        /// Shows one heart per count. For example, 2 shows heart1 and heart2 and hides heart3, and
        /// 0 or less hides all three. Hearts that are unassigned are skipped.
        /// </summary>
        public static void SetHealthIndicator(int numHearts)
        {
            if (instance.heart3 != null)
                instance.heart3.enabled = numHearts >= 3;

            if (instance.heart2 != null)
                instance.heart2.enabled = numHearts >= 2;

            if (instance.heart1 != null)
                instance.heart1.enabled = numHearts >= 1;
        }

        /// <summary>
        /// Defaults to Dynamic, so the ring follows the gradient until a colour mode is set.
        /// </summary>
        private ProgressColor currentColor = ProgressColor.Dynamic;
    }
}
