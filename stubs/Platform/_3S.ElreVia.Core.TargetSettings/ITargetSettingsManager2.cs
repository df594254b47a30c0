// Stand-in for the host platform: a later version of the target settings manager's interface.
namespace _3S.ElreVia.Core.TargetSettings
{
    public interface ITargetSettingsManager2 : ITargetSettingsManager
    {
        /// <summary>Registers the setting of the path with its default value (descriptions and the editor's hints aside).</summary>
        IRegisteredTargetSetting RegisterSetting(string stPath, object defaultValue, string stName, string stDescription, object editorHint, object visibility);
    }
}
