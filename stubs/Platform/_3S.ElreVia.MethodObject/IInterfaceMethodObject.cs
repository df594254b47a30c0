// Stand-in for the host platform: a method of an interface.
namespace _3S.ElreVia.MethodObject
{
    public interface IInterfaceMethodObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.Core.Objects.IObject Interface { get; }
    }
}
