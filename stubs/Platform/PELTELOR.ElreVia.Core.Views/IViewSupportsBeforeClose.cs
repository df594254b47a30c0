// Stand-in for the host platform: a view the frame tells before it closes it.
namespace PELTELOR.ElreVia.Core.Views
{
    public interface IViewSupportsBeforeClose
    {
        void BeforeClose();
    }
}
