// Stand-in for the host platform: an object of the object manager.
namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IObject
    {
        IMetaObject MetaObject { get; }
    }
}
