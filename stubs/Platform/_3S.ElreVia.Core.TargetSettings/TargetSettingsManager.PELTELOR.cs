// Stand-in for the host platform: the target settings manager is also the one the visualisation plug-ins (032) are
// handed (PELTELOR namespace); a device is found by its type, id and version.
namespace _3S.ElreVia.Core.TargetSettings
{
    public partial class TargetSettingsManager : PELTELOR.ElreVia.Core.TargetSettings.ITargetSettingsManager, PELTELOR.ElreVia.Core.TargetSettings.ITargetSettingsRepository
    {
        PELTELOR.ElreVia.Core.TargetSettings.ITargetSettingsRepository PELTELOR.ElreVia.Core.TargetSettings.ITargetSettingsManager.Settings => this;

        public PELTELOR.ElreVia.Core.TargetSettings.ITargetSettings GetTargetSettingsById(PELTELOR.ElreVia.Core.Device.IDeviceIdentification deviceIdentification)
        {
            var identification = new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = deviceIdentification.Type, Id = deviceIdentification.Id, Version = deviceIdentification.Version };
            return (TargetSettings)GetTargetSettingsById(identification);
        }

        public partial class TargetSettings : PELTELOR.ElreVia.Core.TargetSettings.ITargetSettings
        {
        }
    }
}
