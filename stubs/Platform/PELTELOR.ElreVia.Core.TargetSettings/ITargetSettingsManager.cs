// Stand-in for the host platform: the target settings of the installed devices, as the visualisation plug-ins are handed them.
namespace PELTELOR.ElreVia.Core.TargetSettings
{
    public interface ITargetSettingsManager
    {
        ITargetSettingsRepository Settings { get; }
    }

    public interface ITargetSettingsRepository
    {
        ITargetSettings GetTargetSettingsById(PELTELOR.ElreVia.Core.Device.IDeviceIdentification deviceIdentification);
    }

    public interface ITargetSettings
    {
        /// <summary>The setting's value, or the default where the device's description sets none.</summary>
        string GetStringValue(string stSettingName, string stDefault);
    }
}
