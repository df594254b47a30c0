namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its callers (036's VisualEditor and its position action): an element whose whole position
    /// (points, size, rotation) is taken as one object before and after a change by mouse, so that one undoable
    /// action sets either back.
    /// </summary>
    public interface IVisualElemUndoRedo
    {
        /// <summary>The element's position as it is now.</summary>
        object CreatePositionInfoObject();

        /// <summary>Puts the element back to a position taken by CreatePositionInfoObject.</summary>
        void SetPositionInfoObject(object positionInfo);
    }
}
