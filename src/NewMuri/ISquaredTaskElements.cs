namespace NewMuri
{
    /// <summary>
    /// Task elements that hold a compressed squared layout; SquaredTaskModePanel reaches the layout
    /// through this without knowing the elements' type.
    /// </summary>
    public interface ISquaredTaskElements
    {
        SquaredCompressedLayout SquaredCompressedLayout { get; set; }
    }
}
