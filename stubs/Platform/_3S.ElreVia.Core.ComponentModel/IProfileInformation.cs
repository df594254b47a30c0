// Stand-in for the host platform: what a plug-in learns about the active profile.
namespace _3S.ElreVia.Core.ComponentModel
{
    public interface IProfileInformation
    {
        string ProfileName { get; }
    }
}
