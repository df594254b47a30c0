// Stand-in for the host platform: the frame, a plain main window with the commands' menu, the project tree and the message list.
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;

namespace _3S.ElreVia.Frame
{
    [TypeGuid("{F9E83065-701C-4cb4-90D4-DDC4C1FB8EB6}")]
    public class Frame : IFrame, IWinFormWrapper, PELTELOR.ElreVia.Core.Views.IWinFormWrapper, IFrame4, IFrame3
    {
        private MainForm _form;

        /// <summary>The window is made when first asked for, so the console mode runs without a display.</summary>
        public MainForm Form => _form ?? (_form = new MainForm());

        public IntPtr Handle => Form.Handle;

        /// <summary>
        /// The editor views of a removed object close with it, as the host closes them (each object below it goes
        /// with a removal of its own, so the views of those close too).
        /// </summary>
        public Frame()
        {
            if (ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance(out Core.Objects.IObjectManager objectManager))
                objectManager.ObjectRemoved += (sender, e) =>
                {
                    foreach (IEditorView view in GetEditorViews())
                        if (Edits(view, e.MetaObject.ProjectHandle, e.MetaObject.ObjectGuid))
                            CloseView(view);
                };
        }

        /// <summary>Whether the editor view edits the object of the project.</summary>
        private static bool Edits(IEditorView view, int projectHandle, Guid objectGuid) =>
            view.Editor?.ProjectHandle == projectHandle && view.Editor.ObjectGuid == objectGuid;

        /// <summary>The open views in the order they were opened, each with its window and the factory that made it.</summary>
        private readonly System.Collections.Generic.List<HeldView> _views = new System.Collections.Generic.List<HeldView>();

        private sealed class HeldView
        {
            public IView View;
            public System.Windows.Forms.Form Window;
            public Guid Factory;
            /// <summary>When its window was activated last (0: never).</summary>
            public int Activation;
        }

        private int _activations;

        /// <summary>Of the open views that match, the one whose window was activated last; null when none was.</summary>
        private IView ActivatedLast(Predicate<IView> match)
        {
            HeldView last = null;
            foreach (HeldView open in _views)
                if (open.Activation > 0 && match(open.View) && (last == null || open.Activation > last.Activation))
                    last = open;
            return last?.View;
        }

        /// <summary>The window of the open view; views are told apart as the objects they are, whatever their own equality says.</summary>
        private System.Windows.Forms.Form WindowOf(IView view) => _views.Find(open => ReferenceEquals(open.View, view))?.Window;

        /// <summary>The views opened and not closed yet, in the order they were opened.</summary>
        public IView[] GetViews()
        {
            return _views.ConvertAll(open => open.View).ToArray();
        }

        /// <summary>The open views the view or editor view factory of the guid made.</summary>
        public IView[] GetViews(Guid factoryGuid)
        {
            return _views.FindAll(open => open.Factory == factoryGuid).ConvertAll(open => open.View).ToArray();
        }

        private IView _activeView;

        /// <summary>The open view whose window was activated last; null when none is open or the second namespace's is in front.</summary>
        public IView ActiveView => _activeView;

        /// <summary>A view of the platform's second namespace came in front (one host under two namespaces): none of this frame's is active.</summary>
        internal void LeaveActiveView() => _activeView = null;

        /// <summary>The view came in front: it is the one host's active view, and the second namespace's frame has none.</summary>
        private void Activate(IView view)
        {
            _activeView = view;
            _views.Find(open => ReferenceEquals(open.View, view)).Activation = ++_activations;
            MainForm.EditorFrame.ActiveView = null;
        }

        /// <summary>While a view of this frame is in front, the open editor view activated last (a view that edits no object leaves it in front).</summary>
        public IEditorView EditorViewInFront => _activeView == null ? null : (IEditorView)ActivatedLast(view => view is IEditorView);

        public void UpdateCaption()
        {
            Form.UpdateCaption();
        }

        public void UpdateCaption(IView view)
        {
            System.Windows.Forms.Form window = WindowOf(view);
            if (window != null)
            {
                window.Text = view.Caption;
            }
        }

        public event ViewEventHandler ViewClosed;

        public event ViewCancelEventHandler ViewOpening;

        public event ViewCancelEventHandler ViewClosing;

        /// <summary>Each view is shown in a window of its own beside the main window; closing it closes the view.</summary>
        public IView OpenView(Guid viewFactoryGuid, string parameter)
        {
            // a view of the factory already open is brought to the front, not made again
            HeldView open = _views.Find(held => held.Factory == viewFactoryGuid);
            if (open != null)
            {
                open.Window.Activate();
                return open.View;
            }
            IView view = ComponentManager.Singleton.InstanceFactory.CreateInstance<IViewFactory>(viewFactoryGuid).Create();
            var opening = new ViewCancelEventArgs(view);
            ViewOpening?.Invoke(this, opening);
            if (opening.Cancel)
                return null;
            var window = new System.Windows.Forms.Form { Text = view.Caption, Size = new System.Drawing.Size(800, 400) };
            view.Control.Dock = System.Windows.Forms.DockStyle.Fill;
            window.Controls.Add(view.Control);
            Hold(view, viewFactoryGuid, window);
            window.Show();
            ViewOpened?.Invoke(this, new ViewEventArgs(view));
            return view;
        }

        /// <summary>
        /// Holds the view shown in the window as open until the window closes; closing the window
        /// asks ViewClosing first, which may keep it open.
        /// </summary>
        private void Hold(IView view, Guid factoryGuid, System.Windows.Forms.Form window)
        {
            window.Activated += (sender, e) => Activate(view);
            window.FormClosing += (sender, e) =>
            {
                var closing = new ViewCancelEventArgs(view);
                ViewClosing?.Invoke(this, closing);
                e.Cancel = closing.Cancel;
            };
            window.FormClosed += (sender, e) =>
            {
                _views.RemoveAll(open => ReferenceEquals(open.View, view));
                // the open view activated before it comes in front again, as the host brings the next document in front
                if (_activeView == view)
                    _activeView = ActivatedLast(open => true);
                ViewClosed?.Invoke(this, new ViewEventArgs(view));
            };
            _views.Add(new HeldView { View = view, Window = window, Factory = factoryGuid });
        }

        public event ViewEventHandler ViewOpened;

        /// <summary>Never told: this frame opens no modal editor views.</summary>
        public event ModalViewCancelEventHandler ModalViewOpening;

        public IViewFactoryManager ViewFactoryManager { get; } = new ViewFactoryManager();

        /// <summary>
        /// The editor view, set to the object, is told as opening (a handler may cancel it: null), then
        /// shown in a window of its own, as the project tree opens objects, and held as open, in front. An editor view
        /// of the factory already open on the object is brought in front instead, as the host does.
        /// </summary>
        public IEditorView OpenEditorView(Core.Objects.IMetaObjectStub stub, Guid editorViewFactoryGuid, string parameter)
        {
            HeldView open = _views.Find(held => held.Factory == editorViewFactoryGuid && held.View is IEditorView editorView
                && Edits(editorView, stub.ProjectHandle, stub.ObjectGuid));
            if (open != null)
            {
                // raised also where no window manager activates it (Xvfb)
                open.Window.BringToFront();
                open.Window.Activate();
                Activate(open.View);
                return (IEditorView)open.View;
            }
            IEditorView view = ComponentManager.Singleton.CreateInstance<IModelessEditorViewFactory>(editorViewFactoryGuid).Create();
            view.SetObject(stub.ProjectHandle, stub.ObjectGuid);
            if (IsOpeningCancelled(view))
                return null;
            HoldOpened(view, editorViewFactoryGuid, Form.ShowEditorView(view, stub));
            return view;
        }

        /// <summary>Holds the editor view shown in the window (its factory's) as open and in front, and tells it as opened.</summary>
        internal void HoldOpened(IEditorView view, Guid editorViewFactoryGuid, System.Windows.Forms.Form window)
        {
            Hold(view, editorViewFactoryGuid, window);
            Activate(view);
            ViewOpened?.Invoke(this, new ViewEventArgs(view));
        }

        /// <summary>Tells the view as opening; true when a handler cancelled it.</summary>
        internal bool IsOpeningCancelled(IView view)
        {
            var opening = new ViewCancelEventArgs(view);
            ViewOpening?.Invoke(this, opening);
            return opening.Cancel;
        }
        /// <summary>
        /// What "add object" offers: the object factories of the object manager, then those of the platform's second
        /// namespace (one host under two namespaces), one instance each.
        /// </summary>
        public object[] ObjectFactories
        {
            get
            {
                var factories = new System.Collections.Generic.List<object>();
                Core.Objects.IObjectManager objectManager;
                if (ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance(out objectManager))
                    factories.AddRange(objectManager.ObjectFactoryManager.Factories);
                foreach (Guid factoryGuid in ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(PELTELOR.ElreVia.Core.Objects.IObjectFactory).FullName))
                {
                    PELTELOR.ElreVia.Core.Objects.IObjectFactory factory;
                    if (ComponentManager.Singleton.InstanceFactory.TryCreateInstance(factoryGuid, out factory))
                        factories.Add(factory);
                }
                return factories.ToArray();
            }
        }

        /// <summary>The engine's message service is the one the window shows.</summary>
        public IMessageService MessageService => ComponentManager.Singleton.GetSystemInstance<IEngine>().MessageService;

        /// <summary>Closes the view's window, which tells that the view is closed.</summary>
        public void CloseView(IView view)
        {
            WindowOf(view)?.Close();
        }

        /// <summary>The editor views opened through OpenEditorView whose windows are still open.</summary>
        public IEditorView[] GetEditorViews()
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<IEditorView>(GetViews()));
        }

        /// <summary>Closes the editor views of the objects of a project, as the host does when the project closes.</summary>
        public void CloseEditorViewsOf(int projectHandle)
        {
            foreach (IEditorView view in GetEditorViews())
                if (view.Editor?.ProjectHandle == projectHandle)
                    CloseView(view);
        }
    }
}
