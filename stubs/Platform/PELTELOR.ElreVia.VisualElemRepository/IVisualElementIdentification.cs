// Stand-in for the host platform: an element type installed in the element repository.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IVisualElementIdentification
    {
    }
}
