/*
 * Builds an identifier-style base name for a device. It takes DefaultInstanceName when the device
 * info also implements IDeviceInfo2 and that value is not null; otherwise it uses Name. The chosen
 * text is then passed through the rebuild-as-identifier service. The parameterless constructor
 * gets that service from AP.Deps.
 */
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Objects.Services;

namespace CdsObjectsHelper.Devices.Services
{
    [TypeGuid("{0C973E32-171E-45D9-8B5C-A42521706F75}")]
    internal class GetDeviceBaseName : IGetDeviceBaseName
    {
        private readonly IRebuildAsIdentifierName rebuildAsIdentifierName;

        public GetDeviceBaseName()
            : this(AP.Deps.RebuildAsIdentifierName)
        {
        }

        public GetDeviceBaseName(IRebuildAsIdentifierName rebuildAsIdentifierName)
        {
            Guard.IsNotNull(rebuildAsIdentifierName, nameof(rebuildAsIdentifierName));

            this.rebuildAsIdentifierName = rebuildAsIdentifierName;
        }

        public string Execute(IDeviceInfo deviceInfo)
        {
            Guard.IsNotNull(deviceInfo, nameof(deviceInfo));

            // A device info that is not IDeviceInfo2, or one whose DefaultInstanceName is null,
            // falls back to Name.
            var baseName = ((deviceInfo as IDeviceInfo2)?.DefaultInstanceName) ?? deviceInfo.Name;
            var value = rebuildAsIdentifierName.Execute(baseName);
            return value;
        }
    }
}
