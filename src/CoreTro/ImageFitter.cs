/*
 * Resizes or reshapes the Image on its own GameObject according to fitting options that are edited
 * through attribute-driven property fields. ImageFitterOptions holds the chosen mode, a
 * scale-to-fit preference, and a fixed width and height. It also supplies the dropdown choice
 * lists built from its two enums. ImageFitter.ApplyImageFit caches the Image and then hands off to
 * one helper per mode. Each helper either toggles Image.preserveAspect or writes
 * RectTransform.sizeDelta. Every helper reads the cached img field, so they only work after
 * ApplyImageFit has set it.
 */
using RALNOFEN.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;
using CoreStyle;
using UnityEngine;
using UnityEngine.UI;
using static CoreSkin.Metrics;

namespace CoreTro
{
    /// <summary>
    /// The string arguments match property and method names declared below, such as FittingOption
    /// and GetFittingOptions, so renaming either side means changing both.
    /// </summary>
    [PropertyChoiceTitle("ImageFitterOptions", "Image Fitter Options", default(ChoiceRenderingModifier))]
    [PropertyChoiceInfo("Image Fitter Options")]
    [EnumDropdownDisplay("FittingOption", "Fitting Options", 0, "GetFittingOptions")]
    [EnumDropdownDisplay("ScaleToFitOptions", "Scale To Fit Options (Only used for scale-to-fit)", 0, "GetScaleToFitOptions")]
    [DoubleFieldDisplay("ImageWidth", "Image Width (Only applies to fixed size)")]
    [DoubleFieldDisplay("ImageHeight", "Image Height (Only applies to fixed size)")]
    public class ImageFitterOptions : CommonPropertyGroup
    {
        public enum FittingOptions
        {
            StretchToFit = 0,
            ScaleToFit = 1,
            Unbounded = 2,
            FixedSize = 3
        }

        public enum ScaleToFitOptions
        {
            BestFit = 0,
            PreferWidth = 1,
            PreferHeight = 2
        }

        [DisplayInputField("FittingOption")]
        public FittingOptions FittingOption
        {
            get;
            set;
        }

        [DisplayInputField("ScaleToFitOptions")]
        public ScaleToFitOptions ScaleToFitOption
        {
            get;
            set;
        }

        [DisplayInputField("ImageWidth")]
        public double ImageWidth
        {
            get;
            set;
        }

        [DisplayInputField("ImageHeight")]
        public double ImageHeight
        {
            get;
            set;
        }

        public static List<ValueNamePair> GetFittingOptions()
        {
            return GetEnumChoices<FittingOptions>();
        }

        public static List<ValueNamePair> GetScaleToFitOptions()
        {
            return GetEnumChoices<ScaleToFitOptions>();
        }

        /// <summary>
        /// Pairs each enum value's integer with its name, so dropdown values match the explicit
        /// enum numbers; for example, ScaleToFit becomes (1, "ScaleToFit").
        /// </summary>
        private static List<ValueNamePair> GetEnumChoices<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Select(x => new ValueNamePair(Convert.ToInt32(x), x.ToString())).ToList();
        }
    }

    public class ImageFitter : StyledContainer
    {
        /// <summary>
        /// Reassigned on every ApplyImageFit call and null before the first one.
        /// </summary>
        private Image img;

        public override string GetComponentType()
        {
            return "ImageFitter";
        }

        public void ApplyImageFit(ImageFitterOptions fittingOptions)
        {
            img = gameObject.GetComponent<Image>();
            if (img == null)
            {
                // image does not exist, do nothing
                return;
            }

            switch (fittingOptions.FittingOption)
            {
                case ImageFitterOptions.FittingOptions.StretchToFit:
                    ApplyStretchToFit();
                    break;
                case ImageFitterOptions.FittingOptions.ScaleToFit:
                    ApplyScaleToFit(fittingOptions);
                    break;
                case ImageFitterOptions.FittingOptions.Unbounded:
                    ApplyUnbounded();
                    break;
                case ImageFitterOptions.FittingOptions.FixedSize:
                    ApplyFixedSize(fittingOptions);
                    break;
                // An integer cast to FittingOptions outside 0 to 3 lands here and leaves the image
                // untouched.
                default:
                    break;
            }
        }

        private void ApplyStretchToFit()
        {
            img.preserveAspect = false;
        }

        private void ApplyScaleToFit(ImageFitterOptions fittingOptions)
        {
            switch (fittingOptions.ScaleToFitOption)
            {
                // Leaves the rect size alone and lets the Image keep the sprite's aspect inside
                // it.
                case ImageFitterOptions.ScaleToFitOptions.BestFit:
                    img.preserveAspect = true;
                    break;
                case ImageFitterOptions.ScaleToFitOptions.PreferHeight:
                    img.preserveAspect = false;
                    ScaleToHeight();
                    break;
                case ImageFitterOptions.ScaleToFitOptions.PreferWidth:
                    img.preserveAspect = false;
                    ScaleToWidth();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Does not touch preserveAspect, so whatever a previous fit left there stays in effect.
        /// </summary>
        private void ApplyUnbounded()
        {
            img.SetNativeSize();
        }

        private void ApplyFixedSize(ImageFitterOptions fittingOptions)
        {
            img.preserveAspect = false;
            // ImageWidth and ImageHeight are doubles narrowed to float, and this is the only mode
            // that reads them.
            img.rectTransform.sizeDelta = new Vector2((float)fittingOptions.ImageWidth, (float)fittingOptions.ImageHeight);
        }

        /// <summary>
        /// Keeps the current width and derives the height from the sprite's aspect, so
        /// pixelsPerUnit cancels out. Example: a 200 by 100 pixel sprite at 100 pixels per unit is
        /// 2 by 1 units, so a width of 400 gives a height of 1 * (400 / 2) = 200.
        /// </summary>
        private void ScaleToWidth()
        {
            img.rectTransform.sizeDelta = new Vector2(img.rectTransform.sizeDelta.x, (img.sprite.rect.height / img.sprite.pixelsPerUnit) * (img.rectTransform.sizeDelta.x / (img.sprite.rect.width / img.sprite.pixelsPerUnit)));
        }

        /// <summary>
        /// Mirror of ScaleToWidth: keeps the height and derives the width. The same 200 by 100
        /// sprite with a height of 50 gives a width of 2 * (50 / 1) = 100.
        /// </summary>
        private void ScaleToHeight()
        {
            img.rectTransform.sizeDelta = new Vector2((img.sprite.rect.width / img.sprite.pixelsPerUnit) * (img.rectTransform.sizeDelta.y / (img.sprite.rect.height / img.sprite.pixelsPerUnit)), img.rectTransform.sizeDelta.y);
        }
    }
}
