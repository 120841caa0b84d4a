/*
 * Options that SkinADHD.SetConfig accepts for pinning the response button's parent to one corner
 * at integer offsets.
 */
namespace GoNoGo
{
    public class SkinADHDConfig : Skin.ISkinConfig
    {
        public enum Corner
        {
            TopLeft,
            TopRight, 
            BottomLeft,
            BottomRight,
        }
        public int HorizontalOffset { get; set; }
        public int VerticalOffset { get; set; }
        public Corner AnchorCorner { get; set; }
    }
}
