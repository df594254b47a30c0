// Stand-in for the host platform: the description of an installed element type, here its attributes by name.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IVisualElementIdentification5
    {
        bool HasAttribute(string stName);

        string GetAttributeValue(string stName);
    }
}
