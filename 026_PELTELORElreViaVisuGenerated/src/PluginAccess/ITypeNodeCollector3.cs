using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisuGenerated
{
    /// <summary>
    /// A type-node collector set up for one visualisation (032's checking context runs the checks-only one):
    /// the references of its frames are searched and created through the delegates it is handed.
    /// </summary>
    public interface ITypeNodeCollector3
    {
        void Initialize(IVisualisationFactoryCreateArguments createArguments, IVisualObjectSearchAlgorithms2 visualObjectSearchAlgorithms2,
            IVisualisationIEC visualisationIec, IDynamicArrayProcessorDelegate dynamicArrayProcessorDelegate,
            IVisualizationNodeProcessorDelegate visualizationNodeProcessorDelegate, IComplexElementCallProcessorDelegate complexElementCallProcessorDelegate);

        /// <summary>The assignments of an element's whole type description; the position is the element's index or id.</summary>
        void CollectAssignments(ITypeNodeTree typeNodes, int iTopLevelPosition, out IAssignment[] initializeAssignments, out IUpdateAssignment[] updateAssignments);
    }

    /// <summary>The complete type-node collector's contract (frames, complex element calls and update assignments).</summary>
    public interface ITypeNodeCollector5 : ITypeNodeCollector3
    {
    }

    /// <summary>
    /// What a collector hands the visualisations a frame references to: the array of them, one element per
    /// referenced visualisation, and the parameters the frame assigns it.
    /// </summary>
    public interface IVisualizationNodeProcessorDelegate
    {
        object CreateArray(int iChildCount);

        /// <summary>Creates the referenced visualisation at the index of the array and returns it.</summary>
        object CreateArrayElement(object array, int iIndex, int iProjectHandle, System.Guid gdVisualObject, string stVisualizationName);

        void ProcessVisualizationParameters(IVisualisationIEC referencingVisualisation, object referencedVisualisation, IVisualisationParameters2 visualisationParameters);

        /// <summary>Puts an element (a stand-in where the visualisation is not found) at the index of the array.</summary>
        void StoreArrayElement(object array, int iIndex, object arrayElement);
    }

    /// <summary>Decides whether an object created for a complex element's init provider is one the collector initializes.</summary>
    public interface IComplexElementCallProcessorDelegate
    {
        bool IsValidInstance(ref object obj);
    }
}
