// Stand-in for the host platform: what a plug-in learns of the profile the program runs with.
namespace _3S.ElreVia.Core.ComponentModel
{
    public interface IProfileInformation
    {
        string ProfileName { get; }
    }
}
