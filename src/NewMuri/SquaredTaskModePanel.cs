/*
 * Builds the compressed-layout config from the stage settings, or returns null when the stage does
 * not use the compressed layout.
 */
using JALVOTIA.Core;
using JALVOTIA.Core.Services.Api;

namespace NewMuri
{
    public class SquaredTaskModePanel : MuriTaskModePanel
    {
        protected SquaredCompressedConfig CompressedConfig()
        {
            // The stage info must implement ISquaredStageInfo and the task elements
            // ISquaredTaskElements; otherwise the as-casts give null and the member access throws.
            var info = baseStageInfo as ISquaredStageInfo;
            if (!info.UseCompressed) return null;
            return new SquaredCompressedConfig()
            {
                Layout = (ControllerViewElements.TaskElements as ISquaredTaskElements).SquaredCompressedLayout,
                Scale = (float)info.Scale,
                ItemSpacing = (float)info.ItemSpacing,
                RowSpacing = (float)info.RowSpacing,
                RowSpacing2 = (float)info.RowSpacing2,
                boxHeight = (float)info.boxHeight,
                boxMargin = (float)info.boxMargin,
                Response1Position = info.Response1Position,
                Response2Position = info.Response2Position,
                StimulusPosition = info.StimulusPosition,
                Font = info.Font,
            };
        }
    }
}
