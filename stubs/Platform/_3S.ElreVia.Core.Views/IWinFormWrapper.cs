// Stand-in for the host platform: the frame's main window as the plug-ins see it.
using System.Windows.Forms;

namespace _3S.ElreVia.Core.Views
{
    public interface IWinFormWrapper : IWin32Window
    {
    }
}
