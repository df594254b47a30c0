namespace PELTELOR.ElreVia.VisualEditor.Wizards.Trend
{
    /// <summary>
    /// Written from its callers: where the trend wizard places an attached element beside the
    /// trend (the date range selector above or below; the time selector and legend to a side, or
    /// above or below aligned to the left or right).
    /// </summary>
    internal enum AttachedElementLocation
    {
        Left,
        Right,
        Above,
        Below,
        AboveLeftAligned,
        AboveRightAligned,
        BelowLeftAligned,
        BelowRightAligned,
    }
}
