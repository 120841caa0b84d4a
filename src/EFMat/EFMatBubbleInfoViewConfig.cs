/*
 * Config type for the bubble info view; it adds nothing to the info view config.
 */
namespace EFMat
{
    public class EFMatBubbleInfoViewConfig: EFMatInfoViewConfig
    {
    }
}
