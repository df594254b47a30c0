// Stand-in for the host platform: an editor that can tell whether it is shown.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IVisibleEditor
    {
    }
}
