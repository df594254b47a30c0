// Stand-in for the host platform: asks for the frame's main window.
namespace _3S.ElreVia.Core.ComponentModel
{
    public sealed class InjectFrameFormAttribute : InjectAttribute
    {
    }
}
