namespace PELTELOR.ElreVia.VisualEditor
{
    using System;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisualObject;

    /// <summary>
    /// Written from its callers: the creator form that also takes the project handle, which the
    /// editor's AddVisualElement prefers (VisualEditor.ArrangeAndAddElements.cs).
    /// </summary>
    public interface IVisualElementCreator2
    {
        IVisualElem Create(string stElemIdentifer, int nId, int iProjectHandle, Guid gdOwningObject, bool bInitByDefault, IAvailableHotkeysProvider hotkeysProvider, IHotkeysConfiguration hotkeysConfig);
    }
}
