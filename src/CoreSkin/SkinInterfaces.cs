using CoreStyle;
using DorbeDex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoreSkin
{
    /// <summary>A style of a skin: an asset a skinner reads its values from.</summary>
    public interface IStyle
    {
    }

    /// <summary>
    /// A skin: styles by kind and key. A key the skin lacks gives null (and an error in the log).
    /// </summary>
    public interface ISkin
    {
        IStyle GetBackgroundStyle(string key);
        IStyle GetComplexBackgroundStyle(string key);
        IStyle GetHUDBarStyle(string key);
        IStyle GetButtonStyle(string key);
        IStyle GetFeedbackStyle(string key);
        IStyle GetFontStyle(string key);
        IStyle GetColorStyle(string key);
        IStyle GetImageStyle(string key);
        IStyle GetImageGradientStyle(string key);
    }

    /// <summary>Applies the current skin's style for a skinnable's selector to it.</summary>
    public interface ISkinner
    {
        void ApplySkin(ISkinnable skinnable);
    }

    /// <summary>Something a skin can restyle; Selector is the key of its style.</summary>
    public interface ISkinnable
    {
        string Selector { get; }
    }

    public interface ISkinnableGeneralText : ISkinnable { }

    public interface ISkinnableGeneralFeedback : ISkinnable { }

    public interface ISkinnableImageResource : ISkinnable { }

    public interface ISkinnableGeneralSelectionHighlight : ISkinnable { }

    public interface ISkinnableGeneralButton : ISkinnable { }

    public interface ISkinnableGeneralColor : ISkinnable
    {
        GameObject Color { get; }
    }

    public interface ISkinnableGeneralResponseButton : ISkinnable
    {
        GeneralResponseButton GeneralResponseButton { get; }
    }

    public interface ISkinnableImageGradient : ISkinnable
    {
        Image GradientImage { get; }
        CoreUIGradient UIGradient { get; }
    }

    public interface ISkinnableGeneralBackground : ISkinnable
    {
        Image BackgroundImage { get; }
        Camera TaskCamera { get; }
    }

    public interface ISkinnableComplexBackground : ISkinnable
    {
        Image BackgroundImage { get; }
        CoreUIGradient UIGradient { get; }
        AspectRatioFitter Fitter { get; }
        CanvasGroup CanvasGroup { get; }
        Image Overlay { get; }
        Image BlurImage { get; }
        void SetIsSkinnedFlag(bool skinned);
    }

    public interface ISkinnableHUDBar : ISkinnable
    {
        Image Shadow { get; }
        Image TopBarImage { get; }
        CoreUIGradient TopBarGradient { get; }
        Shadow TopBarShadow { get; }
    }

    public interface ISkinnableHUDBarPanel : ISkinnable
    {
        Image BaseImage { get; }
        GarrerixButtonMeshEffect BaseGarrerixButtonMeshEffect { get; }
        Image GradientImage { get; }
        Image HalftoneImage { get; }
        CoreUIGradient HalftoneUIGradient { get; }
        Image StrokeImage { get; }
        GarrerixButtonMeshEffect StrokeGarrerixButtonMeshEffect { get; }
        TMP_Text TextField { get; }
    }
}
