// Stand-in for the host platform: the library manager object of an application.
namespace _3S.ElreVia.LibManObject
{
    public interface ILibManObject : _3S.ElreVia.Core.Objects.IObject
    {
    }
}
