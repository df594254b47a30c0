// Stand-in for the host platform: an application object.
namespace PELTELOR.ElreVia.ApplicationObject
{
    public interface IApplicationObject : Core.Objects.IObject
    {
    }
}
