// Written from its callers (036's VisualEditor and its point-modifying actions): what moving an element's modify
// point does to the element; 0 leaves the kind to the element.
namespace PELTELOR.ElreVia.VisualElem
{
    public enum ModifyPointAction
    {
        None = 0,
        Move,
        Resize,
        /// <summary>Dragging with Ctrl rotates the element by the mouse.</summary>
        RotateByMouseAlways,
        /// <summary>Dragging with Ctrl and Shift rotates the element's shape only, not its interior.</summary>
        RotateByMouseOnlyObject
    }
}
