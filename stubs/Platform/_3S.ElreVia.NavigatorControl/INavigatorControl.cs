// Stand-in for the host platform: a navigator tree view, handed to the document filter callbacks.
namespace _3S.ElreVia.NavigatorControl
{
    public interface INavigatorControl
    {
    }
}
