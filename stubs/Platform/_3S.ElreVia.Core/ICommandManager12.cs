// Stand-in for the host platform: the command manager version 048 casts to; no member of its own is called yet.
namespace _3S.ElreVia.Core
{
    public interface ICommandManager12 : ICommandManager9
    {
    }
}
