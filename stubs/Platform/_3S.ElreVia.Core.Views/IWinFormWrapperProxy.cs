// Stand-in for the host platform: hands out the frame's main window once it exists.
namespace _3S.ElreVia.Core.Views
{
    public interface IWinFormWrapperProxy
    {
        IWinFormWrapper FrameForm { get; }
    }
}
