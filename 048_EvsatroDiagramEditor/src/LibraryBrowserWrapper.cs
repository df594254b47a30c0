/*
 * Dockable library browser view that shows beside diagram editors. It hooks frame view-closed and
 * project-switch events and unhooks them on dispose. Its Enabled property works on Visible and
 * loads the base browser content on first show. Static helpers find the open browser and diagram
 * editor views, and UpdateVisibility enables the browser only while a diagram editor is visible.
 * Whenever the project fails the PLC device check, the view disables and closes itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core.Device;

using ObjGuids = CodeBase.Guids.ObjectGuids;
using EventHandler = System.EventHandler;

using Resources = Evsatro.Resources;


using Evsatro.DiagramEditor.Properties;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{78F77AA1-0D76-4A59-BC79-F2EB9430BC47}")]
    public class LibraryBrowserWrapper : Base.Controls.LibraryBrowser,
        _3S.ElreVia.Core.Views.IView, IHasAssociatedOnlineHelpTopic
    {
        private bool libraryBrowserLoaded = false;

        public static event EventHandler BeforeVisibilityUpdate;

        /// <summary>
        /// The handlers attached here are removed in the Disposed handler, so the frame and project
        /// events stop reaching a disposed view.
        /// </summary>
        public LibraryBrowserWrapper()
        {
            AP.Deps.Engine.Frame.ViewClosed += ViewClosedHandler;
            AP.Deps.Engine.Projects.BeforePrimaryProjectSwitched += BeforePrimaryProjectSwitched;
            Load += LibraryBrowserWrapper_Load;
            Disposed += LibraryBrowserWrapper_Disposed;
        }

        private void LibraryBrowserWrapper_Disposed(object sender, EventArgs e)
        {
            AP.Deps.Engine.Frame.ViewClosed -= ViewClosedHandler;
            AP.Deps.Engine.Projects.BeforePrimaryProjectSwitched -= BeforePrimaryProjectSwitched;
        }

        public static LibraryBrowserWrapper InstanciaLib { get; set; }

        /// <summary>
        /// Returns on the first view of the library browser factory; if that view is another type,
        /// the cast gives null. It is also null without an engine, a frame or any such view.
        /// </summary>
        public static LibraryBrowserWrapper ActiveToolbox
        {
            get
            {
                if (AP.Deps.Engine != null && AP.Deps.Engine.Frame != null)
                {
                    IView[] views = AP.Deps.Engine.Frame.GetViews(ObjGuids.LibraryBrowserFactoryGuid);
                    if (views != null)
                    {
                        foreach (IView view in views)
                        {
                            return view as LibraryBrowserWrapper;
                        }
                    }
                }
                return null;
            }
        }

        public static Icon DefaultDeviceIcon
        {
            get { return Properties.Resources.CoDeSysDefaultDeviceIcon; }
        }

        #region Implementation of IView

        public string Caption
        {
            get { return Resources.Strings.LibraryBrowser_Caption; }
        }

        public string Description
        {
            get { return Resources.Strings.LibraryBrowser_Description; }
        }

        public Control Control
        {
            get { return this; }
        }

        public DockingPosition DefaultDockingPosition
        {
            get { return DockingPosition.Left; }
        }

        public DockingPosition PossibleDockingPositions
        {
            get
            {
                return DockingPosition.Left | DockingPosition.Right | DockingPosition.Bottom |
                       DockingPosition.Top | DockingPosition.Floating | DockingPosition.Unknown;
            }
        }

        public Icon SmallIcon
        {
            get { return Properties.Resources.LibraryBrowser; }
        }

        public Icon LargeIcon
        {
            get { return Properties.Resources.LibraryBrowser; }
        }

        public Control[] Panes
        {
            get { return null; }
        }

        #endregion

        /// <summary>
        /// This property hides Control.Enabled and acts on Visible instead. Setting the current
        /// value does nothing. Showing runs the base loader once, and hiding clears the flag, so
        /// the next show loads again.
        /// </summary>
        public bool Enabled
        {
            get { return Visible; }
            set
            {
                if (Visible == value)
                    return;

                Visible = value;
                if (value)
                {
                    if (!libraryBrowserLoaded)
                    {
                        base.LibraryBrowser_Load(this, EventArgs.Empty);
                        libraryBrowserLoaded = true;
                    } 
                    FixActiveCaptionIconBug();
                }
                else libraryBrowserLoaded = false;
            }
        }

        /// <summary>
        /// Lazy; each view from the diagram editor factory is cast with as.
        /// </summary>
        public static IEnumerable<DiagramEditorWrapper> DiagramEditors
        {
            get
            {
                IView[] views = AP.Deps.Engine.Frame.GetViews(CodeBase.Guids.ObjectGuids.DiagramEditorFactoryGuid);
                if (views != null)
                {
                    foreach (IView view in views)
                        yield return view as DiagramEditorWrapper;
                }
            }
        }

        protected override Icon DefaultLibraryIcon
        {
            get { return DefaultDeviceIcon; }
        }

        /// <summary>
        /// BeforeVisibilityUpdate fires first, even when no browser is open. The browser is enabled
        /// as soon as one visible diagram editor is found, and disabled otherwise.
        /// </summary>
        public static void UpdateVisibility()
        {
            if (BeforeVisibilityUpdate != null)
                BeforeVisibilityUpdate(null, EventArgs.Empty);

            LibraryBrowserWrapper toolbox = ActiveToolbox;
            if (toolbox == null)
                return;

            foreach (DiagramEditorWrapper diagramEditorView in DiagramEditors)
            {
                if (diagramEditorView.IsVisible)
                {
                    toolbox.Enabled = true;
                    return;
                }
            }

            toolbox.Enabled = false;
        }

        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        public string GetOnlineHelpUrl()
        {
            return "Veltebex.GraphicConfigurator.chm::/Graphic Configurator/Graphic_Configurator.htm";
        }

        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return false;
        }

        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }

        /// <summary>
        /// Reuses the view-closed logic with null args to set the initial state, then rebinds every
        /// open diagram editor with false.
        /// </summary>
        private void LibraryBrowserWrapper_Load(object sender, EventArgs e)
        {
            ViewClosedHandler(sender, null);
            foreach (DiagramEditorWrapper diagramEditorWrapper in DiagramEditors)
                diagramEditorWrapper.BindToLibraryBrowser(false);
        }

        /// <summary>
        /// Uses the editor that will be in front after the close.
        /// </summary>
        private void ViewClosedHandler(object sender, ViewEventArgs e)
        {
            IEditorView toBeActiveEditor = AP.Deps.Engine.Frame.EditorViewInFront;

            if (!CoDeSysDeviceHelper.HasNextoPlcDevice(AP.Deps.Engine.Projects.PrimaryProject))
            {
                Enabled = false;
                AP.Deps.Engine.Frame.CloseView(this);
                return;
            }

            // Enabled only when the front editor is a DiagramEditorWrapper or a subclass; with no
            // editor in front, the browser is hidden.
            Enabled = toBeActiveEditor != null && typeof(DiagramEditorWrapper).IsAssignableFrom(toBeActiveEditor.GetType());
        }

        private void BeforePrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            // Bands are reset only when a project closes and none replaces it.
            if (oldProject != null && newProject == null)
                ResetAllBands();

            if (!CoDeSysDeviceHelper.HasNextoPlcDevice(newProject))
            {
                Enabled = false;
                AP.Deps.Engine.Frame.CloseView(this);
            }
        }
    }
}
