// Stand-in for the host platform: the object a meta object holds.
namespace _3S.ElreVia.Core.Objects
{
    public interface IObject
    {
        IMetaObject MetaObject { get; }
    }
}
