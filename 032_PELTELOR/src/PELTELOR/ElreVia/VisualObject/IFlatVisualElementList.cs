using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The elements of a visualisation with the nested ones, flattened into one enumeration.</summary>
    public interface IFlatVisualElementList : System.Collections.IEnumerable
    {
        /// <summary>Fills the list from the element list, nested elements included.</summary>
        void Initialize(IVisualElemList elements);
    }
}
