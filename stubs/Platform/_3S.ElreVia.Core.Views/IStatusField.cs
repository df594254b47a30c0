// Stand-in for the host platform: a field of the frame's status bar, a field showing text, and a
// plug-in's override of the text field whose type GUID it names.
using System;
using System.Drawing;
using _3S.ElreVia.Core.Commands;

namespace _3S.ElreVia.Core.Views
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

    public interface ICustomizedTextStatusField
    {
        Guid OriginalStatusFieldGuid { get; }

        int GetWidth(IStatusField originalStatusField);

        string GetText(ITextStatusField originalStatusField);

        Color GetForeColor(IStatusField originalStatusField);

        Color GetBackColor(IStatusField originalStatusField);

        bool IsVisible(IStatusField originalStatusField);

        ICommand GetDoubleClickCommand(IStatusField originalStatusField);
    }
}
