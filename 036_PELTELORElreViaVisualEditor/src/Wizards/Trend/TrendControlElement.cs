namespace PELTELOR.ElreVia.VisualEditor.Wizards.Trend
{
    /// <summary>Written from its callers: the elements the trend wizard attaches to a trend.</summary>
    internal enum TrendControlElement
    {
        DateRangeSelector,
        TimeSelector,
        LegendDisplayer,
    }
}
