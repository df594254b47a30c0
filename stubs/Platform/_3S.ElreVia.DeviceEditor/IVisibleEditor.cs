// Stand-in for the host platform: a connector editor that can be hidden from the editor frame.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IVisibleEditor
    {
        bool IsHidden { get; }
    }
}
