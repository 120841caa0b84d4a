namespace NewMuri
{
    /// <summary>
    /// Stage settings of the compressed squared layout (stimulus and two responses stacked in one
    /// column); read by SquaredTaskModePanel.
    /// </summary>
    public interface ISquaredStageInfo
    {
        bool UseCompressed { get; }
        double Scale { get; }
        double ItemSpacing { get; }
        double RowSpacing { get; }
        double RowSpacing2 { get; }
        double boxHeight { get; }
        double boxMargin { get; }
        SquaredCompressedConfig.Position Response1Position { get; }
        SquaredCompressedConfig.Position Response2Position { get; }
        SquaredCompressedConfig.Position StimulusPosition { get; }
        SquaredCompressedConfig.FontType Font { get; }
    }
}
