// Stand-in for the host platform: a view that takes the keys the frame would otherwise handle as shortcuts.
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Core.Views
{
    public interface IKeyHandlingView
    {
        /// <summary>Whether the view takes the keys now (instead of the frame).</summary>
        bool InterceptKeys { get; }

        bool HandleKeyDown(KeyEventArgs key);

        bool HandleKeyUp(KeyEventArgs key);
    }
}
