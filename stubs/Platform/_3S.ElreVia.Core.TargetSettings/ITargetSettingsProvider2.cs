// Stand-in for the host platform: the target settings provider the forms look up through the
// component manager; it hands out a setting by its path, to be read in a device's settings.
namespace _3S.ElreVia.Core.TargetSettings
{
    public interface ITargetSettingsProvider2
    {
        ITargetSetting GetSetting(string stPath);

        /// <summary>Forces the setting of the path to the value, over what the devices set.</summary>
        void ForceOverrideSetting(string stPath, object value);

        /// <summary>Takes back the value forced for the path.</summary>
        void UnforceOverrideSetting(string stPath);
    }
}
