using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>Checks the elements of a visualization against what the target device supports.</summary>
    public interface IVisualConstraintChecker
    {
        /// <summary>Takes what the checker needs of the target providers and where it reports.</summary>
        void Init(IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler);

        /// <summary>True: Check is called once per element (with its first type node); false: once per type node.</summary>
        bool CheckOnlyElement();

        /// <summary>Checks one type node of the element with that index or id.</summary>
        void Check(ITypeNode node, IVisualElem elem, int iElemIndexOrID);
    }
}
