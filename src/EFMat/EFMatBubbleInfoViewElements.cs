/*
 * Element set for the bubble info view, with no fields beyond the info view elements.
 */
namespace EFMat {
    public class EFMatBubbleInfoViewElements: EFMatInfoViewElements
    {
    }
}
