namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    /// <summary>
    /// Written from its callers: the corner or side of the grid the multiplier starts copying from,
    /// which gives the directions the copies go in.
    /// </summary>
    internal enum EElementArrangement
    {
        FromTopLeft,
        FromTopRight,
        FromBottomLeft,
        FromBottomRight,
        FromLeft,
        FromRight,
        FromTop,
        FromBottom,
    }
}
