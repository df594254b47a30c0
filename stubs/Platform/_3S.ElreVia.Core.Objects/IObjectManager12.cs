// Stand-in for the host platform: the object manager version 048 resolves: told when an object is taken for modification.
namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectManager12 : IObjectManager8
    {
        event ObjectEventHandler ObjectModifying;
    }
}
