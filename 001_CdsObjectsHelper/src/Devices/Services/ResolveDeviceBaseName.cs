using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Devices.Services
{
    /// <summary>
    /// The name the caller asks for, made identifier-safe; without one, the device's own base name.
    /// The type GUID is this class's own; no file named one.
    /// </summary>
    [TypeGuid("{C3D4AEEA-7EB5-4C9C-A212-2C64D961075B}")]
    internal class ResolveDeviceBaseName : IResolveDeviceBaseName
    {
        public string Execute(string baseName, IDeviceInfo deviceInfo)
        {
            return string.IsNullOrEmpty(baseName)
                ? new GetDeviceBaseName().Execute(deviceInfo)
                : AP.Deps.RebuildAsIdentifierName.Execute(baseName);
        }
    }
}
