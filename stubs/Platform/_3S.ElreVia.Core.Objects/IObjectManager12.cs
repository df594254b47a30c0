// Stand-in for the host platform: the object manager version 048 resolves; no member of its own is called yet.
namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectManager12 : IObjectManager8
    {
    }
}
