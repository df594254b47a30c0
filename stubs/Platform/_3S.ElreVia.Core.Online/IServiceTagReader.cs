// Stand-in for the host platform: one tag of a service reply.
namespace _3S.ElreVia.Core.Online
{
    public interface IServiceTagReader
    {
    }
}
