// Stand-in for the host platform: a view that wants to hear when it is shown or hidden. The
// stand-in's frame does not tell views yet, so no member of it is called.
namespace _3S.ElreVia.Core.Views
{
    public interface INotifyOnVisibilityChanged
    {
    }
}
