// Stand-in for the host platform: the target settings of the installed devices, by device identification.
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.Core.TargetSettings
{
    public interface ITargetSettings
    {
        int GetSettingValue(string stSettingName, int nDefault);

        bool GetSettingValue(string stSettingName, bool bDefault);

        string GetStringValue(string stSettingName, string stDefault);

        bool GetBoolValue(string stSettingName, bool bDefault);

        int GetIntValue(string stPath, int nDefault);

        /// <summary>The settings by section ("section/setting", "section/subsection/setting").</summary>
        ITargetSectionCollection Sections { get; }
    }

    public interface ITargetSectionCollection
    {
        /// <summary>The section of the name; null if no setting lies in it.</summary>
        ITargetSection this[string stName] { get; }
    }

    public interface ITargetSection
    {
        ITargetSettingCollection Settings { get; }

        ITargetSectionCollection SubSections { get; }
    }

    public interface ITargetSettingCollection
    {
        /// <summary>The setting of the name; null if the section has none.</summary>
        ITargetSetting this[string stName] { get; }
    }

    public interface ITargetSetting
    {
        object DefaultValue { get; }

        /// <summary>The setting's value in a device's settings; empty where they do not set it.</summary>
        string GetStringValue(ITargetSettings settings);

        /// <summary>The setting's value in the settings, or its default where they have none.</summary>
        bool GetBoolValue(ITargetSettings settings);

        int GetIntValue(ITargetSettings settings);
    }

    /// <summary>A setting a plug-in registered with its default.</summary>
    public interface IRegisteredTargetSetting : ITargetSetting
    {
    }

    /// <summary>Marks a plug-in class that registers and reads target settings.</summary>
    public interface ITargetSettingsUser
    {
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
