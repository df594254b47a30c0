namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its callers (036's VisualEditor's mouse handling): an element list whose searches give the
    /// element's Id (IVisualElem6.Id, which also names nested elements) instead of its index in the list.
    /// </summary>
    public interface IVisualElemList5 : IVisualElemList3
    {
        /// <summary>The Id of the selected element whose modify point is at the point, or -1.</summary>
        int FindToModifyId(int x, int y);

        /// <summary>The Id of the element at the point that is edited in place, with its rectangle, or -1.</summary>
        int FindToEditId(int x, int y, out System.Drawing.Rectangle rect);

        /// <summary>The Id of the topmost element at the point, or -1.</summary>
        int FindElementId(int x, int y);
    }
}
