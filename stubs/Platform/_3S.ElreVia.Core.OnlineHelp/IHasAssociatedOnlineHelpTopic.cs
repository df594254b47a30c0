// Stand-in for the host platform: a dialog or page that names its topic in the online help.
namespace _3S.ElreVia.Core.OnlineHelp
{
    public interface IHasAssociatedOnlineHelpTopic
    {
        string GetOnlineHelpKeyword();

        string GetOnlineHelpUrl();
    }
}
