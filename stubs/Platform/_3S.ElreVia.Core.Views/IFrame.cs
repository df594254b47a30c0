// Stand-in for the host platform: the main window with its open views.
namespace _3S.ElreVia.Core.Views
{
    public interface IView
    {
    }

    public interface IFrame
    {
        IView[] GetViews();
    }
}
