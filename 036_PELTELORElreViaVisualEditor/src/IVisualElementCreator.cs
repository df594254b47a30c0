namespace PELTELOR.ElreVia.VisualEditor
{
    using System;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisualObject;

    /// <summary>
    /// Written from its callers: creates the element the editor's AddVisualElement inserts
    /// (VisualEditor.ArrangeAndAddElements.cs) when no element instance is handed in; implemented
    /// by the creators from a toolbox item and by type name.
    /// </summary>
    public interface IVisualElementCreator
    {
        IVisualElem Create(string stElemIdentifer, int nId, Guid gdOwningObject, bool bInitByDefault, IAvailableHotkeysProvider hotkeysProvider, IHotkeysConfiguration hotkeysConfig);
    }
}
