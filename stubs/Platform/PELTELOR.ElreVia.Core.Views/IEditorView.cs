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

        /// <summary>The text the frame shows over the view.</summary>
        string Caption { get; }

        /// <summary>Whether the view can execute the standard command of the GUID (undo, redo, ...) now.</summary>
        bool CanExecuteStandardCommand(Guid commandGuid);

        /// <summary>Executes the standard command of the GUID on what the view shows.</summary>
        void ExecuteStandardCommand(Guid commandGuid);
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
        IView ActiveView { get; set; }

        /// <summary>The editor views that are open.</summary>
        IEditorView[] GetEditorViews();

        void CloseView(IView view);

        /// <summary>The views that are open (editor views and the others).</summary>
        IView[] GetViews();

        /// <summary>Creates a view through the view factory registered under the GUID and shows it; null when none is.</summary>
        IView OpenView(Guid viewFactoryGuid, string parameter);

        /// <summary>Sets an open view's caption again.</summary>
        void UpdateCaption(IView view);

        /// <summary>Shows the context menu of the commands over the control, at the position in its client coordinates.</summary>
        void DisplayContextMenu(Guid contextMenuGuid, Guid[] commandGuids, object contextData, Control control, Point position);

        event ViewEventHandler ViewOpened;

        event ViewEventHandler ViewClosed;
    }

    /// <summary>
    /// The frame of the stand-in engine: it opens an object in the editor view a registered factory accepts, and
    /// keeps the editor in front as the active view.
    /// </summary>
    public class Frame : IFrame8
    {
        public IEditorView EditorViewInFront { get; private set; }

        private IView _activeView;

        /// <summary>The view opened or activated last; an editor view set so comes in front.</summary>
        public IView ActiveView
        {
            get { return _activeView; }
            set
            {
                _activeView = value;
                if (value is IEditorView editorView)
                    EditorViewInFront = editorView;
                RaiseActiveViewChanged();
            }
        }

        public event EventHandler ActiveViewChanged;

        public void RaiseActiveViewChanged() => ActiveViewChanged?.Invoke(this, EventArgs.Empty);

        public event ViewEventHandler ViewOpened;

        public event ViewEventHandler ViewClosed;

        public IEditorView OpenEditor(IModelessEditorViewFactory factory, int nProjectHandle, Guid objectGuid)
        {
            IEditorView view = factory.Create();
            view.SetObject(nProjectHandle, objectGuid);
            // as the _3S frame opens an editor: the object is read into the view's editor
            view.Editor?.Reload();
            AdaptOnlineState(view);
            _views.Add(view);
            ViewOpened?.Invoke(this, new ViewEventArgs(view));
            ActiveView = view;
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

        /// <summary>
        /// A view that follows the online state takes the one the user interface's online services select for it
        /// (offline where none is selected), as the views open and the user interface logs in and out.
        /// </summary>
        public void AdaptOnlineState(IView view)
        {
            var hasOnlineMode = view as global::PELTELOR.ElreVia.OnlineUI.IHasOnlineMode;
            var services = Components.ComponentManager.Singleton.GetSystemInstance(typeof(global::PELTELOR.ElreVia.OnlineUI.IOnlineUIServices)) as global::PELTELOR.ElreVia.OnlineUI.IOnlineUIServices;
            if (hasOnlineMode == null || services == null)
                return;
            global::PELTELOR.ElreVia.OnlineUI.OnlineState state;
            hasOnlineMode.OnlineState = hasOnlineMode.SelectOnlineState(services, out state) ? state : new global::PELTELOR.ElreVia.OnlineUI.OnlineState();
        }

        public void CloseEditor(IEditorView view) => CloseView(view);

        private readonly System.Collections.Generic.List<IView> _views = new System.Collections.Generic.List<IView>();

        public IEditorView[] GetEditorViews() => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<IEditorView>(_views));

        public IView[] GetViews() => _views.ToArray();

        /// <summary>The view is told before it closes, then let go; a view shown in a window of the frame closes it.</summary>
        public void CloseView(IView view)
        {
            if (!_views.Contains(view))
                return;
            (view as IViewSupportsBeforeClose)?.BeforeClose();
            _views.Remove(view);
            if (EditorViewInFront == view)
                EditorViewInFront = null;
            if (_activeView == view)
                ActiveView = null;
            ViewClosed?.Invoke(this, new ViewEventArgs(view));
            _windows.TryGetValue(view, out Form window);
            _windows.Remove(view);
            window?.Close();
        }

        private readonly System.Collections.Generic.Dictionary<IView, Form> _windows = new System.Collections.Generic.Dictionary<IView, Form>();

        /// <summary>The view factory registered under the GUID makes the view, which is shown in a window of its own.</summary>
        public IView OpenView(Guid viewFactoryGuid, string parameter)
        {
            var factory = Components.ComponentManager.Singleton.GetType(viewFactoryGuid) == null ? null : Components.ComponentManager.Singleton.CreateInstance(viewFactoryGuid) as IViewFactory;
            if (factory == null)
                return null;
            IView view = factory.Create();
            var window = new Form { Size = new Size(400, 600) };
            view.Control.Dock = DockStyle.Fill;
            window.Controls.Add(view.Control);
            window.Activated += (sender, e) => ActiveView = view;
            window.FormClosed += (sender, e) =>
            {
                _windows.Remove(view);
                CloseView(view);
            };
            _windows[view] = window;
            _views.Add(view);
            UpdateCaption(view);
            window.Show();
            ViewOpened?.Invoke(this, new ViewEventArgs(view));
            return view;
        }

        /// <summary>The window that shows the view takes the view's caption.</summary>
        public void UpdateCaption(IView view)
        {
            Form window = view.Control?.FindForm();
            if (window != null)
                window.Text = view.Caption;
        }

        /// <summary>Makes the frame's context menu of the commands (the main window hands it in).</summary>
        public Func<ContextMenuStrip> ContextMenuFactory { get; set; }

        public void DisplayContextMenu(Guid contextMenuGuid, Guid[] commandGuids, object contextData, Control control, Point position)
        {
            ContextMenuFactory?.Invoke().Show(control, position);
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
