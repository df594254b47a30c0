// Stand-in for the host platform: the target settings provider the forms look up through the
// component manager; no member of it is called by the code in the build yet.
namespace _3S.ElreVia.Core.TargetSettings
{
    public interface ITargetSettingsProvider2
    {
    }
}
