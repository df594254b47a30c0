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

        /// <summary>The editor the view shows the object in.</summary>
        IEditor Editor { get; }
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

        /// <summary>The editor views that are open.</summary>
        IEditorView[] GetEditorViews();

        void CloseView(IView view);

        /// <summary>Shows the frame's context menu over the control at the position (control coordinates).</summary>
        void DisplayContextMenu(Guid contextMenuGuid, object commandTarget, object tag, Control control, Point position);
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
            _views.Add(view);
            return view;
        }

        /// <summary>
        /// The "add object" dialog's last step: the wizard page's input is validated, the factory makes the object and
        /// the object manager takes it under the parent. Null with the message when the input is not valid.
        /// </summary>
        public Objects.IMetaObject AddObject(Objects.IObjectFactory factory, int nProjectHandle, Guid parentGuid, Control wizardPage, out string stMessage)
        {
            stMessage = null;
            Control failed = null;
            IValidateableControl validateable = wizardPage as IValidateableControl;
            if (validateable != null && !validateable.Validate(ref stMessage, ref failed))
                return null;
            Objects.IObject obj = factory.CreateObject(wizardPage, nProjectHandle);
            return new Objects.ObjectManager().AddObject(nProjectHandle, parentGuid, Guid.NewGuid(), obj, factory.GetObjectName(wizardPage));
        }

        /// <summary>The object's properties dialog: the page the factory makes, over an editor of the object.</summary>
        public IPropertiesEditorView OpenProperties(IPropertiesEditorViewFactory factory, int nProjectHandle, Guid objectGuid)
        {
            Objects.ObjectManager om = new Objects.ObjectManager();
            IPropertiesEditorView view = factory.Create(om.GetMetaObjectStub(nProjectHandle, objectGuid));
            view.Initialize(new ObjectEditor(nProjectHandle, objectGuid));
            view.Reload();
            return view;
        }

        public void CloseEditor(IEditorView view)
        {
            if (EditorViewInFront == view)
                EditorViewInFront = null;
            _views.Remove(view);
        }

        private readonly System.Collections.Generic.List<IEditorView> _views = new System.Collections.Generic.List<IEditorView>();

        public IEditorView[] GetEditorViews() => _views.ToArray();

        public void CloseView(IView view)
        {
            IEditorView editorView = view as IEditorView;
            if (editorView != null)
                CloseEditor(editorView);
        }

        /// <summary>The context menu of the control, else of the window it stands in (the frame's commands), opens at the position.</summary>
        public void DisplayContextMenu(Guid contextMenuGuid, object commandTarget, object tag, Control control, Point position)
        {
            ContextMenuStrip menu = control.ContextMenuStrip;
            if (menu == null && control.FindForm() != null)
                menu = control.FindForm().ContextMenuStrip;
            if (menu != null)
                menu.Show(control, position);
        }
    }

    /// <summary>An editor that reads and changes its object straight in the object manager.</summary>
    public class ObjectEditor : IEditor
    {
        public ObjectEditor(int nProjectHandle, Guid objectGuid)
        {
            ProjectHandle = nProjectHandle;
            ObjectGuid = objectGuid;
        }

        public int ProjectHandle { get; }
        public Guid ObjectGuid { get; }
        public Objects.IMetaObject GetObjectToRead() => new Objects.ObjectManager().GetObjectToRead(ProjectHandle, ObjectGuid);
        public Objects.IMetaObject GetObjectToModify() => new Objects.ObjectManager().GetObjectToModify(ProjectHandle, ObjectGuid);

        /// <summary>Ends a change the editor began (the object holds its changes already).</summary>
        public void Save(bool bCommit)
        {
            Objects.IMetaObject mo = GetObjectToRead();
            if (mo.IsToModify)
                new Objects.ObjectManager().SetObject(mo, bCommit);
        }

        /// <summary>The editor holds no copy of the object, so there is nothing to read again.</summary>
        public void Reload()
        {
        }
    }
}
