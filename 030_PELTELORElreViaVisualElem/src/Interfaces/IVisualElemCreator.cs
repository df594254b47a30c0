namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its callers: makes one visual element as it was set up (from a template element
    /// or for an element type); the editor's multiplier and trend wizard set its position and
    /// settings through the creator before they let it create the element.
    /// </summary>
    public interface IVisualElemCreator
    {
        IVisualElem CreateVisualElement(string stElemIdentifier);
    }
}
