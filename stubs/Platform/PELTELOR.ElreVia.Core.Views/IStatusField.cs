// Stand-in for the host platform: a field of the frame's status bar and a field showing text (as the _3S ones,
// one platform under two namespaces).
using System.Drawing;
using PELTELOR.ElreVia.Core.Commands;

namespace PELTELOR.ElreVia.Core.Views
{
    public interface IStatusField
    {
        int Width { get; }

        ICommand DoubleClickCommand { get; }

        Color ForeColor { get; }

        Color BackColor { get; }

        bool Visible { get; }
    }

    public interface ITextStatusField : IStatusField
    {
        string Text { get; }
    }
}
