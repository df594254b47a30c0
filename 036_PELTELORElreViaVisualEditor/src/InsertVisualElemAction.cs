namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Written from its callers (the z-order commands, which take an element out and insert it one
    /// step or all the way further back): inserts the element into the current element list at the
    /// index; undo takes it out again, as adding one at an index does.
    /// </summary>
    internal sealed class InsertVisualElemAction : AddVisualElemAction
    {
        internal InsertVisualElemAction(VisualEditor editor, IVisualElem elem, int nIndex, int nId)
            : base(editor, elem, nIndex)
        {
        }
    }
}
