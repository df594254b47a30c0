namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>One variable of a trace element's configuration and how its graph is drawn.</summary>
    public interface ITraceMgrVariable
    {
        string VariableName { get; set; }

        /// <summary>The graph's color as an ARGB value.</summary>
        int GraphColor { get; set; }

        EGraphType GraphType { get; set; }

        float MaxWarningArea { get; set; }

        bool ActivateMaxWarning { get; set; }

        int MaxColor { get; set; }

        float MinWarningArea { get; set; }

        bool ActivateMinWarning { get; set; }

        int MinColor { get; set; }
    }

    /// <summary>A trace variable whose colors may be entries of the visualisation's style.</summary>
    public interface ITraceMgrVariable2 : ITraceMgrVariable
    {
        INamedStyleColor GraphStyleColor { get; }

        INamedStyleColor MaxStyleColor { get; }

        INamedStyleColor MinStyleColor { get; }
    }

    /// <summary>A trace variable shown only while its visibility variable is set.</summary>
    public interface ITraceMgrVariable3 : ITraceMgrVariable
    {
        string VisibilityVariableName { get; set; }
    }

    /// <summary>A trace variable with a described name and the additional Y axis it is drawn against.</summary>
    public interface ITraceMgrVariable4 : ITraceMgrVariable
    {
        /// <summary>The text list entry that describes the variable, or empty.</summary>
        string DescriptionTextID { get; }

        bool DisplayVariableName { get; }

        /// <summary>The description of the additional Y axis it is drawn against, or empty for the common one.</summary>
        string AttachedYAxis { get; }
    }

    /// <summary>A trace variable with its own line style and width.</summary>
    public interface ITraceMgrVariable5 : ITraceMgrVariable
    {
        EPenStyle LineStyle { get; set; }

        byte LineWidth { get; set; }
    }

    /// <summary>How a trace variable's graph is drawn; the number is the runtime's graph type.</summary>
    public enum EGraphType
    {
    }

    /// <summary>The line style of a trace variable's graph.</summary>
    public enum EPenStyle : short
    {
        Solid = 0,
        PStyleSolid = 0,
        PStyleDash = 1,
        PStyleDot = 2,
        PStyleDashDot = 3,
        PStyleDashDotDot = 4,
        PStyleNull = 5
    }

    /// <summary>One axis of a trace diagram: its range, look and grid.</summary>
    public interface IAxisSettings
    {
        double MinVal { get; set; }

        double MaxVal { get; set; }

        double Range { get; set; }

        EAxisScaleMode Mode { get; set; }

        string Description { get; set; }

        bool DrawDescription { get; set; }

        System.Drawing.Color Color { get; set; }

        System.Drawing.Color GridColor { get; }

        bool DrawGrid { get; set; }

        IFontDesc Font { get; }
    }

    /// <summary>An axis with tick marks at a fixed distance.</summary>
    public interface IAxisSettings2 : IAxisSettings
    {
        bool TickMarkFixedSpacing { get; set; }

        double TickMarkFixedDistance { get; set; }

        int TickMarkFixedSubdivisions { get; set; }
    }

    /// <summary>An axis whose grid color and font may be entries of the visualisation's style.</summary>
    public interface IAxisSettings3 : IAxisSettings
    {
        INamedStyleColor GridStyleColor { get; }

        INamedFontDescription StyleFont { get; }
    }

    /// <summary>How an axis's range is chosen; with OnlyRange the axis shows a range from zero.</summary>
    public enum EAxisScaleMode
    {
        StaticRange,
        DynamicRange,
        FixedRange,
        OnlyRange
    }

    /// <summary>A trend diagram's settings: each variable's own settings.</summary>
    public interface IDiagramSettings5 : IDiagramSettings
    {
        System.Collections.Generic.IList<ITrendVariableDisplayInfo> VariableSettings { get; }
    }

    /// <summary>The settings of one variable of a trend diagram.</summary>
    public interface ITrendVariableDisplayInfo
    {
        string VariableName { get; set; }

        /// <summary>The expression that makes the variable visible, or empty.</summary>
        string VisibilityValue { get; set; }
    }
}
