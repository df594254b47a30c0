// Stand-in for the host platform: the object held by a meta object.
namespace _3S.ElreVia.Core.Objects
{
    public interface IObject
    {
        IMetaObject MetaObject { get; }
    }
}
