// Stand-in for the host platform: an interface object.
namespace _3S.ElreVia.InterfaceObject
{
    public interface IInterfaceObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.Core.Objects.IObject Interface { get; }
    }
}
