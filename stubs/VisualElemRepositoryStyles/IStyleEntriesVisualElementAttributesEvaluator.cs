// Stand-in for the host platform: the evaluator of the style entries an installed element type requires.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IStyleEntriesVisualElementAttributesEvaluator
    {
        /// <summary>Sets the element type (its IEC type name) whose attributes are evaluated.</summary>
        void Intialize(string stTypeName);

        /// <summary>The style entries the element type requires; none for a type that is not installed.</summary>
        IReferencedStyleEntry[] AllRequiredStyleEntries();
    }
}
