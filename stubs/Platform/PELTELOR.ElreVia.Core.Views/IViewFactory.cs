// Stand-in for the host platform.
namespace PELTELOR.ElreVia.Core.Views
{
    public interface IViewFactory
    {
    }
}
