// Stand-in for the host platform: the device's answer to a custom service.
namespace _3S.ElreVia.Core.Online
{
    public interface IServiceReader
    {
        byte[] GetContent();
    }
}
