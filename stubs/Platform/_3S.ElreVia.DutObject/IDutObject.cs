// Stand-in for the host platform: a data unit type object.
namespace _3S.ElreVia.DutObject
{
    public interface IDutObject : _3S.ElreVia.Core.Objects.IObject
    {
    }
}
