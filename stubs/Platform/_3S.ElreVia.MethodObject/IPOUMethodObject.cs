// Stand-in for the host platform: a method of a POU.
namespace _3S.ElreVia.MethodObject
{
    public interface IPOUMethodObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.Core.Objects.IObject Interface { get; }

        _3S.ElreVia.Core.Objects.IObject Implementation { get; set; }
    }
}
