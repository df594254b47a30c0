// Stand-in for the host platform: the main window with its open views.
using System;

namespace _3S.ElreVia.Core.Views
{
    public interface IView
    {
        string Caption { get; }

        System.Windows.Forms.Control Control { get; }

        /// <summary>Whether the view can execute the standard command of the GUID (undo, redo, ...) now.</summary>
        bool CanExecuteStandardCommand(Guid commandGuid);

        /// <summary>Executes the standard command of the GUID on what the view shows.</summary>
        void ExecuteStandardCommand(Guid commandGuid);
    }

    public interface IFrame
    {
        IView[] GetViews();

        /// <summary>The open views the view factory of the guid made.</summary>
        IView[] GetViews(System.Guid factoryGuid);

        /// <summary>Sets the main window's caption again from the product and the primary project.</summary>
        void UpdateCaption();

        /// <summary>Sets an open view's caption again.</summary>
        void UpdateCaption(IView view);

        /// <summary>Creates a view through the view factory registered under the GUID and shows it.</summary>
        IView OpenView(Guid viewFactoryGuid, string parameter);

        event ViewEventHandler ViewClosed;

        /// <summary>Told before a view made by OpenView is shown; a handler may cancel the opening.</summary>
        event ViewCancelEventHandler ViewOpening;

        /// <summary>The message service the window shows its messages with.</summary>
        _3S.ElreVia.Core.IMessageService MessageService { get; }

        /// <summary>The view that has the focus; null when none is open.</summary>
        IView ActiveView { get; }

        /// <summary>The editor view in front; null when none is open.</summary>
        IEditorView EditorViewInFront { get; }

        /// <summary>Closes an open view.</summary>
        void CloseView(IView view);

        IViewFactoryManager ViewFactoryManager { get; }

        /// <summary>Opens the object in an editor view made by the editor view factory of the guid and shows it.</summary>
        IEditorView OpenEditorView(_3S.ElreVia.Core.Objects.IMetaObjectStub stub, Guid editorViewFactoryGuid, string parameter);

        /// <summary>The open editor views.</summary>
        IEditorView[] GetEditorViews();
    }
}
