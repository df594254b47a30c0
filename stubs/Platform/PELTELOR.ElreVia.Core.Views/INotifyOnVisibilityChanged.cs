// Stand-in for the host platform: a view that wants to hear when it is shown or hidden.
namespace PELTELOR.ElreVia.Core.Views
{
    public interface INotifyOnVisibilityChanged
    {
        void OnVisibilityChanged(bool bVisible);
    }
}
