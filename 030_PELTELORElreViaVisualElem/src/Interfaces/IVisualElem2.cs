namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its callers (036's VisualEditor, which maps a selected property node to the source position of
    /// the element's type node, and asks on reload whether the elements are to be brought up to date): a visual
    /// element that finds the type node behind one of its property nodes.
    /// </summary>
    public interface IVisualElem2 : IVisualElem
    {
        /// <summary>The type node the property node (or other property-view object) shows, or null.</summary>
        ITypeNode GetTypeNodeByObject(object obj);

        /// <summary>Whether the element is to be brought up to date with what the flags say changed.</summary>
        bool IsToUpdate(VisualUpdateFlags flags);
    }
}
