// Stand-in for the host platform: the roots of the option storage.
namespace _3S.ElreVia.Core.Options
{
    public enum OptionRoot
    {
        UserApplication,
        User,
        Machine,
        Project,
        CurrentUser = User,
        UserSettings = User,
        Local = Project + 1,
        ProjectStorage = Project + 2
    }
}
