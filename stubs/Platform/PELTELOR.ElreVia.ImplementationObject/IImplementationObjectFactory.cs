// Stand-in for the host platform.
namespace PELTELOR.ElreVia.ImplementationObject
{
    public interface IImplementationObjectFactory
    {
    }
}
