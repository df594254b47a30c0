namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// The state of a drag gesture in the editor (see DragInformation): IDLE when none runs,
    /// START at the press, MOVE once the mouse moved. NOTDRAGGING is the editor's other name for
    /// IDLE (it is read where no drag runs and never set).
    /// </summary>
    internal enum DragType
    {
        IDLE,
        START,
        MOVE,
        NOTDRAGGING = IDLE
    }
}
