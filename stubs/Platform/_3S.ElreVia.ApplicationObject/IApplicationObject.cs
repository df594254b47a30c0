// Stand-in for the host platform: an application object.
namespace _3S.ElreVia.ApplicationObject
{
    public interface IApplicationObject : _3S.ElreVia.Core.Objects.IObject
    {
        System.Guid ApplicationGuid { get; }
    }
}
