/*
 * Builds the compressed-layout config for a squared task from the stage info, or returns null when
 * the stage does not use the compressed layout.
 */
using CoreTP;
using JALVOTIA;
using Stimuli;
using UnityEngine;

namespace JALVOTIA  {
    public class SquaredTaskModePanel : MuriTaskModePanel
    {

        protected SquaredCompressedConfig CompressedConfig()
        {
            // baseStageInfo must implement ISquaredStageInfo and the task elements must implement
            // ISquaredTaskElements; otherwise the null from the as cast, or the failed direct
            // cast, throws. Positions and the font convert by numeric value, so the stage's values
            // must follow the enums' order.
            var squared = baseStageInfo as NewMuri.ISquaredStageInfo;
            if(!squared.UseCompressed)
                return null;

            return new SquaredCompressedConfig()
            {
                Layout = ((ISquaredTaskElements)ControllerViewElements.TaskElements).SquaredCompressedLayout,
                Scale = (float)squared.Scale,
                ItemSpacing = (float)squared.ItemSpacing,
                RowSpacing = (float)squared.RowSpacing,
                RowSpacing2 = (float)squared.RowSpacing2,
                boxHeight = (float)squared.boxHeight,
                boxMargin = (float)squared.boxMargin,
                Response1Position = (SquaredCompressedConfig.Position)squared.Response1Position,
                Response2Position = (SquaredCompressedConfig.Position)squared.Response2Position,
                StimulusPosition = (SquaredCompressedConfig.Position)squared.StimulusPosition,
                Font = (SquaredCompressedConfig.FontType)squared.Font
            };
        }

    }
}
