// Stand-in for the host platform: a get/set accessor of a property.
namespace _3S.ElreVia.PropertyObject
{
    public interface IPropertyAccessorObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.Core.Objects.IObject Interface { get; }

        _3S.ElreVia.Core.Objects.IObject Implementation { get; set; }
    }
}
