// Stand-in for the host platform: the toolbox view of the frame, as an editor that fills it reaches it.
using System;

namespace PELTELOR.ElreVia.ToolBox
{
    public interface IToolBoxView : PELTELOR.ElreVia.Core.Views.IView
    {
        IToolBoxItem SelectedItem { get; }

        /// <summary>Reads the items of the given editor again.</summary>
        void InvalidateItems(IHasToolBoxItems itemProvider);

        /// <summary>Selects the pointer (no item), so that a click in the editor selects rather than draws.</summary>
        void SelectPointer();
    }

    /// <summary>A toolbox view with tabs.</summary>
    public interface IToolBoxView2 : IToolBoxView
    {
        event EventHandler SelectedTabChanged;
    }

    /// <summary>A toolbox view that lists its items by tags.</summary>
    public interface ITagToolBoxView : IToolBoxView
    {
    }
}
