// Stand-in for the host platform: a later version of the target settings manager's interface.
namespace _3S.ElreVia.Core.TargetSettings
{
    public interface ITargetSettingsManager2 : ITargetSettingsManager
    {
    }
}
