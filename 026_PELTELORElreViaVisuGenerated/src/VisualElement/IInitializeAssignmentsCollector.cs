using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisuGenerated.VisualElement
{
    /// <summary>Collects the initialize assignments of an element's type nodes in a visualisation's context.</summary>
    public interface IInitializeAssignmentsCollector
    {
        void Initialize(IVisualisationFactoryCreateArguments createArguments, ITypeNodeTree typeNodes);

        IAssignment[] InitializeAssignments { get; }
    }
}
