// Stand-in for the host platform: the engine's temporary folders.
namespace _3S.ElreVia.Core
{
    public interface IEngine8 : IEngine7
    {
        ITemporaryFileService TemporaryFileService { get; }
    }
}
