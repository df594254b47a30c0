// Stand-in for the host platform: the scopes of the option storage.
namespace PELTELOR.ElreVia.Core.Options
{
    public enum OptionRoot
    {
        CurrentUser
    }
}
