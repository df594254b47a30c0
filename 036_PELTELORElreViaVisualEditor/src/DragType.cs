namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// The state of a drag gesture in the editor (see DragInformation): IDLE when none runs,
    /// START at the press, MOVE once the mouse moved, NOTDRAGGING for a press that did not become
    /// a drag.
    /// </summary>
    internal enum DragType
    {
        IDLE,
        START,
        MOVE,
        NOTDRAGGING
    }
}
