namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The state of the mouse cursor over the elements, which an element's edit handler may change.</summary>
    public enum CursorState
    {
        Normal
    }
}
