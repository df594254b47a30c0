namespace PELTELOR.ElreVia.VisualElem
{
    public interface ITableElementDataArrayUpdater
    {
        /// <summary>Whether the declaration of an array the element's data arrays are mapped to changed since they were configured.</summary>
        bool HasArrayDeclarationChanged(IVisualElem elem, System.Guid objectGuid);

        /// <summary>Brings the element's data arrays up to the array declaration they are mapped to.</summary>
        void UpdateDataArray(IVisualElem elem, System.Guid objectGuid);
    }
}
