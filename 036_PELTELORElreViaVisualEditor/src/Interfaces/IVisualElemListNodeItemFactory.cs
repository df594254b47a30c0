namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Makes the nodes and items of the element list. Members written from their callers (the visual editor builds the
    /// list's nodes from its elements).
    /// </summary>
    public interface IVisualElemListNodeItemFactory
    {
        IVisualElemListNode CreateVisualElemListNode();

        IVisualElemListItem CreateVisualElemListItem();
    }
}
