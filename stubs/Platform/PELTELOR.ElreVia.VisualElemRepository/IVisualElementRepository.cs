// Stand-in for the host platform: a service the visualisation plug-ins are handed (the installed element types and complex inputs).
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IVisualElementRepository
    {
        /// <summary>The installed element type of that name, or null.</summary>
        IVisualElementIdentification FindInstalledElement(string stTypeName);

        /// <summary>The installed complex input implemented by the function block of that name, or null.</summary>
        IVisualElementInput FindInstalledComplexInput(string stImplementationName);

        /// <summary>The elements installed.</summary>
        IVisualElementIdentification[] AllInstalledElements { get; }
    }
}
