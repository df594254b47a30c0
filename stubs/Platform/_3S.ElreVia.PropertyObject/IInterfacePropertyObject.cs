// Stand-in for the host platform: a property of an interface.
namespace _3S.ElreVia.PropertyObject
{
    public interface IInterfacePropertyObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.Core.Objects.IObject Interface { get; }
    }
}
