/*
 * Looks up an older software version string from a device id and version.
 */
namespace Evsatro.DiagramEditor
{
    public interface IMappingDeviceVersions
    {
        string GetOldSoftwareVersion(string deviceId, string deviceVersion);
    }
}
