// Stand-in for the host platform: a property an object carries in its meta object (found by its TypeGuid).
namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IObjectProperty
    {
    }
}
