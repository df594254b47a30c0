// Stand-in for the host platform: creates a view the frame opens by the factory's type GUID.
namespace PELTELOR.ElreVia.Core.Views
{
    public interface IViewFactory
    {
        IView Create();
    }
}
