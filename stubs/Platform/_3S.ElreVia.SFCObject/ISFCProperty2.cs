// Stand-in for the host platform: the SFC settings property of a POU.
namespace _3S.ElreVia.SFCObject
{
    public interface ISFCProperty2 : _3S.ElreVia.Core.Objects.IObjectProperty
    {
    }
}
