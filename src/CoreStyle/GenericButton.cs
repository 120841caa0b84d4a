/*
 * Styles a standard UI Button through a gradient material. GenericButton finds its Button, child
 * TextMeshProUGUI and Image, then pushes text, color block and gradient parameters onto them, and
 * GenericButtonData snapshots the same values. The gradient setters write shader properties to a
 * per-button copy of the Image material, so changing one button leaves others that share the asset
 * untouched. The component owns that copy and destroys it with itself. SetReferences has to run
 * before the setters, and UpdateButtonStyle and GetButtonColors make sure it does.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


namespace CoreStyle
{
    public class GenericButtonData
    {
        public bool isPartOfPrefab = true;
        public string text;
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color disabledColor;
        public float gradientStrength;
        public float gradientAngle = 270;
        public Color gradientColor1 = new Color(1, 1, 1, 1);
        public Color gradientColor2 = new Color(0, 0, 0, 1);

        /// <summary>
        /// Button colors come from the component's ColorBlock rather than from fields, so
        /// GetButtonColors may resolve references first.
        /// </summary>
        public GenericButtonData(GenericButton component)
        {
            text = component.text;

            var buttonColors = component.GetButtonColors();
            normalColor = buttonColors.normalColor;
            highlightedColor = buttonColors.highlightedColor;
            pressedColor = buttonColors.pressedColor;
            disabledColor = buttonColors.disabledColor;
            gradientStrength = component.gradientStrength;
            gradientAngle = component.gradientAngle;
            gradientColor1 = component.gradientColor1;
            gradientColor2 = component.gradientColor2;
        }
    }

    public class GenericButton : StyledContainer
    {
        /// <summary>
        /// These references stay null until SetReferences looks them up, and it caches them after
        /// the first lookup.
        /// </summary>
        Button button;
        TextMeshProUGUI buttonText;
        Image buttonImage;
        /// <summary>
        /// Copy of the Image's material, assigned back to the Image. It is replaced whenever the
        /// Image no longer points at it.
        /// </summary>
        Material instancedMaterial;

        public string text = "Click Me!";
        public float gradientStrength;
        public float gradientAngle = 270f;
        public Color gradientColor1 = new Color(1f, 1f, 1f, 1f);
        public Color gradientColor2 = new Color(0f, 0f, 0f, 1f);

        public override string GetComponentType()
        {
            return "GenericButton";
        }

        void Start()
        {
            SetReferences();
        }

        void OnDestroy()
        {
            if (instancedMaterial != null)
            {
                // Destroy is deferred and only allowed in play mode. In the editor,
                // DestroyImmediate is needed to free the copy.
                if (Application.isPlaying) Destroy(instancedMaterial);
                else DestroyImmediate(instancedMaterial);
            }
        }

        private Material GetInstanceMaterial()
        {
            // A new copy is made on first use, or when buttonImage.material has been reassigned to
            // something else. The stale copy is destroyed first so copies do not pile up.
            if (instancedMaterial == null || buttonImage.material != instancedMaterial)
            {
                if (instancedMaterial != null)
                {
                    if (Application.isPlaying) Destroy(instancedMaterial);
                    else DestroyImmediate(instancedMaterial);
                }
                instancedMaterial = new Material(buttonImage.material);
                buttonImage.material = instancedMaterial;
            }
            return instancedMaterial;
        }

        public void SetReferences()
        {
            if (button == null)
            {
                button = GetComponent<Button>();
            }


            if (buttonText == null)
            {
                buttonText = GetComponentInChildren<TextMeshProUGUI>();
            }


            if (buttonImage == null)
            {
                buttonImage = GetComponent<Image>();
            }
        }

        /// <summary>
        /// ColorBlock is a struct, so the block is copied, edited and assigned back. Nothing
        /// happens if button has not been found.
        /// </summary>
        public void SetButtonColors(Color normalColor, Color highlightedColor, Color pressedColor, Color disabledColor)
        {
            if (button != null)
            {
                ColorBlock newColors = button.colors;
                newColors.normalColor = normalColor;
                newColors.highlightedColor = highlightedColor;
                newColors.pressedColor = pressedColor;
                newColors.disabledColor = disabledColor;
                button.colors = newColors;
            }
        }

        public ColorBlock GetButtonColors()
        {
            if (button == null)
            {
                SetReferences();
            }

            return button.colors;
        }

        public void SetButtonText(string text)
        {
            // Expects SetReferences to have found a TextMeshProUGUI child.
            this.buttonText.text = text;
        }

        public void SetGradientStrength(float strength)
        {
            if (buttonImage == null || buttonImage.material == null)
            {
                Debug.LogError("GenericButton:: Gradient material not set");
                return;
            }
            // Strength is clamped to 0..1, so 1.4 is written as 1.
            GetInstanceMaterial().SetFloat("_AdjRange", Mathf.Clamp(strength, 0, 1));
        }

        public void SetGradientAngle(float strength)
        {
            if (buttonImage == null || buttonImage.material == null)
            {
                Debug.LogError("GenericButton:: Gradient material not set");
                return;
            }
            // The angle is clamped to 0..360 degrees, so -90 becomes 0 instead of wrapping to 270.
            GetInstanceMaterial().SetFloat("_GradientAngle", Mathf.Clamp(strength, 0, 360));
        }

        public void SetGradientColors(Color color1, Color color2)
        {
            if (buttonImage == null || buttonImage.material == null)
            {
                Debug.LogError("GenericButton:: Gradient material not set");
                return;
            }
            GetInstanceMaterial().SetColor("_Color1", color1);
            GetInstanceMaterial().SetColor("_Color2", color2);
        }

        public void UpdateButtonStyle()
        {
            // References are reloaded only if one is missing. SetReferences keeps the ones it
            // already found.
            if (button == null || buttonImage == null || buttonText == null)
            {
                SetReferences(); // makes sure all references are set
            }

            SetButtonText(text);
            SetGradientStrength(gradientStrength);
            SetGradientAngle(gradientAngle);
            SetGradientColors(gradientColor1, gradientColor2);
        }
    }
}
