namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// An element that takes a value dragged onto it in the editor (text selected in another editor, such as a variable),
    /// into one of its members. Members written from their caller (the visual editor's drag and drop manager).
    /// </summary>
    public interface IDragDropHandler
    {
        /// <summary>The path of the element's member the dragged value goes to.</summary>
        string DropTargetMemberPath { get; }
    }
}
