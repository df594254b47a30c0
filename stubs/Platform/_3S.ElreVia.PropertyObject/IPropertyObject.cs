// Stand-in for the host platform: a property of a POU.
namespace _3S.ElreVia.PropertyObject
{
    public interface IPropertyObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.Core.Objects.IObject Interface { get; }
    }
}
