using RALNOFEN.Parameters;

namespace SimpleStimulusResponse.PART.RenderMode
{
    /// <summary>
    /// Which canvas the stimulus is drawn on, which decides how its corners map to the screen.
    /// </summary>
    public interface ISimpleStimulusResponseRenderMode : IPropertyGroup
    {
    }

    /// <summary>
    /// A screen-space overlay canvas: world corners already are screen points.
    /// </summary>
    [PropertyChoiceTitle("Screen Overlay")]
    public class SimpleStimulusResponseScreenOverlayRenderMode : CommonPropertyGroup, ISimpleStimulusResponseRenderMode
    {
    }

    /// <summary>
    /// A world-space canvas seen through the stimulus item's camera.
    /// </summary>
    [PropertyChoiceTitle("World Space")]
    public class SimpleStimulusResponseWorldSpaceRenderMode : CommonPropertyGroup, ISimpleStimulusResponseRenderMode
    {
    }
}
