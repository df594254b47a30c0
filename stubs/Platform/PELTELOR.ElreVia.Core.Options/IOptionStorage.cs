// Stand-in for the host platform.
namespace PELTELOR.ElreVia.Core.Options
{
    public interface IOptionStorage
    {
    }
}
