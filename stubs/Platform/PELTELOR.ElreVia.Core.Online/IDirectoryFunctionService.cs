// Stand-in for the host platform: a device's file directory service, as the visualisation plug-ins are handed it.
namespace PELTELOR.ElreVia.Core.Online
{
    public interface IDirectoryFunctionService
    {
    }
}
