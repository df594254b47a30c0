namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>Decides, for an element of a visualisation, which values of an enumeration property are offered.</summary>
    public interface IDynamicEnumMemberVisibilityChecker
    {
        void Initialize(int nProjectHandle, System.Guid gdVisu, IVisualElem visualElem, ITypeNodeTree owningDescriptionTree);

        bool IsVisible(string stVisibilityAttributeValue);
    }
}
