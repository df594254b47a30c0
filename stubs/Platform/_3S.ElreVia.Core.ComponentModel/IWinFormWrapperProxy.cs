// Stand-in for the host platform: hands out the frame's main window once it exists.
using _3S.ElreVia.Core.Views;

namespace _3S.ElreVia.Core.ComponentModel
{
    public interface IWinFormWrapperProxy
    {
        IWinFormWrapper FrameForm { get; }
    }
}
