// Stand-in for the host platform: a service the visualisation plug-ins are handed; no member of it is called yet.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IVisualElementRepository
    {
        /// <summary>The installed element type of that name, or null.</summary>
        IVisualElementIdentification FindInstalledElement(string stTypeName);
    }
}
