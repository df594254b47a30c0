// Stand-in for the host platform: the target settings of the installed devices, by device identification.
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.Core.TargetSettings
{
    public interface ITargetSettings
    {
        int GetSettingValue(string stSettingName, int nDefault);

        string GetStringValue(string stSettingName, string stDefault);

        bool GetBoolValue(string stSettingName, bool bDefault);
    }

    public interface ITargetSettingsRepository
    {
        ITargetSettings GetTargetSettingsById(IDeviceIdentification deviceIdentification);
    }

    public interface ITargetSettingsManager
    {
        ITargetSettingsRepository Settings { get; }
    }
}
