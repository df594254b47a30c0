// Stand-in for the host platform.
namespace PELTELOR.ElreVia.Core.Application
{
    public interface IClipboardData
    {
    }
}
