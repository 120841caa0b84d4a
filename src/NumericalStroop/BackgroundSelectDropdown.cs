/*
 * Swaps a UI image's background whenever a TMP dropdown changes. Awake finds the dropdown on the
 * same GameObject and subscribes to its value change. Each change maps the selected index either
 * to no sprite with the default color or to one of six sprites with the picture color. The
 * background is left untouched until the first change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NumericalStroop
{
    public class BackgroundSelectDropdown : MonoBehaviour
    {
        /// <summary>
        /// Both colors have equal RGB channels and alpha 1; the default color's channels (0.286)
        /// are darker than the picture color's (0.588).
        /// </summary>
        private Color defaultBackgroundColor = new Vector4(0.2862745f, 0.2862745f, 0.2862745f, 1f);
        private Color pictureBackgroundColor = new Vector4(0.5882353f, 0.5882353f, 0.5882353f, 1f);

        [SerializeField] Image background;
        [SerializeField] Sprite room;
        [SerializeField] Sprite sunset;
        [SerializeField] Sprite sky;
        [SerializeField] Sprite castle;
        [SerializeField] Sprite fantasy;
        [SerializeField] Sprite autumn;
        TMP_Dropdown dropdown;

        private void Awake()
        {
            // The dropdown must be on this same GameObject; otherwise the next line throws.
            dropdown = GetComponent<TMP_Dropdown>();
            // The delegate ignores the index passed to it, and the handler reads dropdown.value
            // instead, which holds the same number.
            dropdown.onValueChanged.AddListener(delegate { HandleDropDownValueChange(); });
        }

        private void HandleDropDownValueChange()
        {
            // Index 0 clears the sprite, and 1 to 6 select room, sunset, sky, castle, fantasy and
            // autumn in that order, so reordering the dropdown options requires matching changes
            // to these cases.
            switch (dropdown.value)
            {
                case 0:
                    background.sprite = null;
                    background.color = defaultBackgroundColor;
                    break;
                case 1:
                    background.sprite = room;
                    background.color = pictureBackgroundColor;
                    break;
                case 2:
                    background.sprite = sunset;
                    background.color = pictureBackgroundColor;
                    break;
                case 3:
                    background.sprite = sky;
                    background.color = pictureBackgroundColor;
                    break;
                case 4:
                    background.sprite = castle;
                    background.color = pictureBackgroundColor;
                    break;
                case 5:
                    background.sprite = fantasy;
                    background.color = pictureBackgroundColor;
                    break;
                case 6:
                    background.sprite = autumn;
                    background.color = pictureBackgroundColor;
                    break;
                // An index outside 0 to 6 falls back to the same state as index 0 and logs the
                // value.
                default:
                    // If an unexpected index is given, select default
                    background.sprite = null;
                    background.color = defaultBackgroundColor;
                    Debug.Log($"Dropdown value {dropdown.value} not found.");
                    break;
            }
        }
    }
}
