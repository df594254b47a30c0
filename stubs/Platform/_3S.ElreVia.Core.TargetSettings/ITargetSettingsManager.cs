// Stand-in for the host platform: the manager of the target settings of device types.
namespace _3S.ElreVia.Core.TargetSettings
{
    public interface ITargetSettingsManager
    {
    }
}
