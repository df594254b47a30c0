namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers: the arrange commands (VisualCommands.cs) hand one of these to the
    /// editor's ChangeSize and MakeSpacing (VisualEditor.ArrangeAndAddElements.cs), which size or
    /// space the selected elements accordingly.
    /// </summary>
    public enum VisualCommandType
    {
        MakeSameWidth,
        MakeSameHeigth,
        MakeSameSize,
        SizeToGrid,
        MakeHorizontalSpacingEqual,
        IncreaseHorizontalSpacing,
        DecreaseHorizontalSpacing,
        RemoveHorizontalSpacing,
        MakeVerticalSpacingEqual,
        IncreaseVerticalSpacing,
        DecreaseVerticalSpacing,
        RemoveVerticalSpacing,
    }
}
