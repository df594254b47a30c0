// Stand-in for the host platform: a get/set accessor of an interface property.
namespace _3S.ElreVia.PropertyObject
{
    public interface IInterfacePropertyAccessorObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.Core.Objects.IObject Interface { get; }
    }
}
