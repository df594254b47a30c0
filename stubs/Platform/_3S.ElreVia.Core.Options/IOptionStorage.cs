// Stand-in for the host platform: the option storage.
namespace _3S.ElreVia.Core.Options
{
    public interface IOptionStorage
    {
    }
}
