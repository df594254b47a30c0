namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    /// <summary>Written from its callers: whether the multiplier fills its grid line by line or column by column.</summary>
    internal enum EElementOrientation
    {
        LineByLine,
        ColumnByColumn,
    }
}
