// Stand-in for the host platform: views, editor views and their factories, the frame and its main window.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Core.Views
{
    public interface IWinFormWrapper : IWin32Window
    {
    }

    public interface IView
    {
        Control Control { get; }
    }

    public interface IEditorView : IView
    {
        int ProjectHandle { get; }
        Guid ObjectGuid { get; }
        void SetObject(int nProjectHandle, Guid objectGuid);
    }

    public interface IModelessEditorViewFactory
    {
        string Name { get; }
        string Description { get; }
        Icon SmallIcon { get; }
        Icon LargeIcon { get; }
        bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes);
        IEditorView Create();
    }

    public interface IFrame
    {
        IEditorView EditorViewInFront { get; }
        IView ActiveView { get; }
    }

    /// <summary>
    /// The frame of the stand-in engine: it opens an object in the editor view a registered factory accepts, and
    /// keeps the editor in front as the active view.
    /// </summary>
    public class Frame : IFrame
    {
        public IEditorView EditorViewInFront { get; private set; }

        public IView ActiveView => EditorViewInFront;

        public IEditorView OpenEditor(IModelessEditorViewFactory factory, int nProjectHandle, Guid objectGuid)
        {
            IEditorView view = factory.Create();
            view.SetObject(nProjectHandle, objectGuid);
            EditorViewInFront = view;
            return view;
        }

        public void CloseEditor(IEditorView view)
        {
            if (EditorViewInFront == view)
                EditorViewInFront = null;
        }
    }
}
