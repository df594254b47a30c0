// Stand-in for the host platform: the object manager with the compression of the project file.
namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectManager5 : IObjectManager
    {
        void SetProjectCompressionLevel(int nProjectHandle, ProjectCompressionLevel level);
    }
}
