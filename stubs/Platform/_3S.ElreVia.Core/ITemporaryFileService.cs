// Stand-in for the host platform: hands out temporary folders that the engine removes on shutdown.
namespace _3S.ElreVia.Core
{
    public interface ITemporaryFileService
    {
        string GetTempFolder(string stKey);
    }
}
