using RALNOFEN.Parameters;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;

namespace CoreEVT
{
    /// <summary>
    /// How the CoreEVT response buttons are laid out in their grid: a simple number of rows, or a
    /// full grid setup (start corner and axis, and a row or column count constraint).
    /// </summary>
    public static class GridLayoutGroupOptions
    {
        [PropertyGroupTitle("Layout")]
        public interface ILayoutOption : IPropertyGroup
        {
        }

        [PropertyGroupTitle("Start Axis")]
        public interface IStartAxis : IPropertyGroup
        {
        }

        [PropertyGroupTitle("Start Corner")]
        public interface IStartCorner : IPropertyGroup
        {
        }

        [PropertyGroupTitle("Constraint")]
        public interface IGridLayoutConstraintType : IPropertyGroup
        {
        }

        /// <summary>The rows are fixed; the grid makes as many columns as the buttons need.</summary>
        [PropertyChoiceTitle("Simple Layout")]
        [IntFieldDisplay("NumRows", "Number Of Rows", 1, minValue: 1)]
        public class SimpleLayoutOptions : CommonPropertyGroup, ILayoutOption
        {
            [DisplayInputField("NumRows")]
            public int NumRows { get; set; }
        }

        /// <summary>
        /// The grid's own settings; ConstraintCount is the fixed number of rows or columns when the
        /// constraint fixes one.
        /// </summary>
        [PropertyChoiceTitle("Grid Layout")]
        [IntFieldDisplay("ConstraintCount", "Constraint Count", 1, minValue: 1)]
        public class GridLayoutOptions : CommonPropertyGroup, ILayoutOption
        {
            [AppendSelection(typeof(StartCornerUpperLeft), typeof(StartCornerUpperRight),
                typeof(StartCornerLowerLeft), typeof(StartCornerLowerRight))]
            public IStartCorner StartCorner { get; set; }

            [AppendSelection(typeof(StartAxisHorizontal), typeof(StartAxisVertical))]
            public IStartAxis StartAxis { get; set; }

            [AppendSelection(typeof(NoConstraint), typeof(RowConstraint), typeof(ColumnConstraint))]
            public IGridLayoutConstraintType ConstraintType { get; set; }

            [DisplayInputField("ConstraintCount")]
            public int ConstraintCount { get; set; }
        }
    }
}

namespace SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions
{
    using CoreEVT;

    /// <summary>
    /// A hand-set button grid for the CoreEVT response view: its layout, button size and spacing in
    /// rect units, and how much of the button height (less the label) the icon takes.
    /// </summary>
    [PropertyChoiceTitle("Custom Response Options")]
    [IntFieldDisplay("ButtonWidth", "Button Width", 200, minValue: 1)]
    [IntFieldDisplay("ButtonHeight", "Button Height", 100, minValue: 1)]
    [IntFieldDisplay("HorizontalButtonSpacing", "Horizontal Button Spacing", 20, minValue: 0)]
    [IntFieldDisplay("VerticalButtonSpacing", "Vertical Button Spacing", 20, minValue: 0)]
    [DoubleFieldDisplay("IconScaleFactor", "Icon Scale Factor", 0.8, 0, 1, "")]
    public class CoreEVTCustomResponseOptions : CommonPropertyGroup, ISimpleStimulusResponseResponseOptions
    {
        [AppendSelection(typeof(GridLayoutGroupOptions.SimpleLayoutOptions), typeof(GridLayoutGroupOptions.GridLayoutOptions))]
        public GridLayoutGroupOptions.ILayoutOption LayoutOption { get; set; }

        [DisplayInputField("ButtonWidth")]
        public int ButtonWidth { get; set; }

        [DisplayInputField("ButtonHeight")]
        public int ButtonHeight { get; set; }

        [DisplayInputField("HorizontalButtonSpacing")]
        public int HorizontalButtonSpacing { get; set; }

        [DisplayInputField("VerticalButtonSpacing")]
        public int VerticalButtonSpacing { get; set; }

        [DisplayInputField("IconScaleFactor")]
        public double IconScaleFactor { get; set; }
    }

    [PropertyChoiceTitle("Horizontal")]
    public class StartAxisHorizontal : CommonPropertyGroup, GridLayoutGroupOptions.IStartAxis { }

    [PropertyChoiceTitle("Vertical")]
    public class StartAxisVertical : CommonPropertyGroup, GridLayoutGroupOptions.IStartAxis { }

    [PropertyChoiceTitle("Upper Left")]
    public class StartCornerUpperLeft : CommonPropertyGroup, GridLayoutGroupOptions.IStartCorner { }

    [PropertyChoiceTitle("Upper Right")]
    public class StartCornerUpperRight : CommonPropertyGroup, GridLayoutGroupOptions.IStartCorner { }

    [PropertyChoiceTitle("Lower Left")]
    public class StartCornerLowerLeft : CommonPropertyGroup, GridLayoutGroupOptions.IStartCorner { }

    [PropertyChoiceTitle("Lower Right")]
    public class StartCornerLowerRight : CommonPropertyGroup, GridLayoutGroupOptions.IStartCorner { }

    [PropertyChoiceTitle("Flexible")]
    public class NoConstraint : CommonPropertyGroup, GridLayoutGroupOptions.IGridLayoutConstraintType { }

    [PropertyChoiceTitle("Fixed Row Count")]
    public class RowConstraint : CommonPropertyGroup, GridLayoutGroupOptions.IGridLayoutConstraintType { }

    [PropertyChoiceTitle("Fixed Column Count")]
    public class ColumnConstraint : CommonPropertyGroup, GridLayoutGroupOptions.IGridLayoutConstraintType { }
}
