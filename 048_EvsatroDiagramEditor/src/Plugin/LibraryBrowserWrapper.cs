using CodeBase.Guids;
using System;
using _3S.ElreVia.Core;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.Core.Views;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin
{ 
	/// <summary>
	/// Library browser tool window shown alongside the diagram editor.
	/// </summary>
	[TypeGuid("{78F77AA1-0D76-4A59-BC79-F2EB9430BC47}")]
	public class LibraryBrowserWrapper : Controls.LibraryBrowser, _3S.ElreVia.Core.Views.IView, IHasAssociatedOnlineHelpTopic
	{
        private static LibraryBrowserWrapper _instanciaLib;

		/// <summary>
		/// Constructor
		/// </summary>
		public LibraryBrowserWrapper()
		{
            // Subscribed until this view itself is closed; the close handler then unsubscribes.
            SystemInstances.Engine.Frame.ViewOpened += new ViewEventHandler(ViewOpenedHandler);
            SystemInstances.Engine.Frame.ViewClosed += new ViewEventHandler(ViewClosedHandler);

            // Lets the browser close itself before a project without a suitable controller becomes
            // primary.
            SystemInstances.Engine.Projects.BeforePrimaryProjectSwitched += new PrimaryProjectSwitchedEventHandler(BeforePrimaryProjectSwitched);

            this.Load += this.LibraryBrowserWrapper_Load;
		}

        public static LibraryBrowserWrapper InstanciaLib
        {
            get { return _instanciaLib;}
            set { _instanciaLib = value; }
        }
        
        /// <summary>
        /// Returns only the first registered library browser view; later views are ignored, and
        /// null when the engine, frame or view list is missing.
        /// </summary>
        public static LibraryBrowserWrapper ActiveToolbox
        {
            get
            {
                if (SystemInstances.Engine != null && SystemInstances.Engine.Frame != null)
                {
                    IView[] views = SystemInstances.Engine.Frame.GetViews(ObjectGuids.LibraryBrowserFactoryGuid);

                    if (views != null)
                    {
                        foreach (IView view in views)
                        {
                            // A view that is not a LibraryBrowserWrapper yields null here rather
                            // than moving on to the next view.
                            return view as LibraryBrowserWrapper;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Hides the base class member of the same name; callers going through the base type do not
        /// see this icon.
        /// </summary>
        public new static System.Drawing.Icon DefaultDeviceIcon
        {
            get { return Properties.Resources.CoDeSysDefaultDeviceIcon; }
        }

		#region IView Members

        /// <summary>
        /// Gets the caption of the tool window.	
        /// </summary>
        public string Caption
        {
            get
            {
                return Resources.Strings.LibraryBrowser_Caption;
            }
        }		

        /// <summary>
        /// The user description of the LibraryBrowserWrapper.
        /// </summary>
        public string Description
        {
            get { return Resources.Strings.LibraryBrowser_Description; }
        }

        /// <summary>
        /// Gets a reference on the tool UI.
        /// </summary>
        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// Gets the default docking position.
        /// </summary>
        public DockingPosition DefaultDockingPosition
        {
            get { return DockingPosition.Left; }
        }

        /// <summary>
        /// Gets the possible docking positions
        /// </summary>
        public DockingPosition PossibleDockingPositions
        {
            get { return DockingPosition.All; }
        }

        /// <summary>
        /// Gets the small icon.
        /// </summary>
        public Icon SmallIcon
        {
            get { return Evsatro.DiagramEditor.Plugin.Properties.Resources.LibraryBrowser; }
        }

        /// <summary>
        /// Gets the large icon.
        /// </summary>
        public Icon LargeIcon
        {
            get { return Evsatro.DiagramEditor.Plugin.Properties.Resources.LibraryBrowser; }
        }

        /// <summary>
        /// Gets the sub panes.
        /// </summary>
        public Control[] Panes
        {
            get
            {
                // No sub panes; the whole control is the only pane.
                return null;
            }
        }

        /// <summary>
        /// Enables or disabled the view. Required only for tools that are available only in certain situation, e. g. watch list that can be available in the online mode only
        /// </summary>
        public bool Enabled
        {
            // Enabled is mapped onto Visible, so disabling the view hides it instead of greying it
            // out.
            get { return Visible; }
            set
            {
                Visible = value;

                // The caption icon is refreshed only when the view becomes visible.
                if (value)
                {
                    FixActiveCaptionIconBug();
                }
            }
        }

        #endregion

        protected override System.Drawing.Icon DefaultLibraryIcon
        {
            get
            {
                return DefaultDeviceIcon;
            }
        }

        /// <summary>
        /// Gets all instances of DiagramEditorWrapper.
        /// </summary>
        private static IEnumerable<DiagramEditorWrapper> DiagramEditors
        {
            get
            {
                // Entries may be null when a view from this factory is not a DiagramEditorWrapper;
                // callers dereference them without a check.
                IView[] diagramEditorViews = SystemInstances.Engine.Frame.GetViews(ObjectGuids.DiagramEditorFactoryGuid);
                if (diagramEditorViews != null)
                {
                    foreach (IView view in diagramEditorViews)
                        yield return view as DiagramEditorWrapper;
                }
            }
        }

        /// <summary>
        /// Updates the visibility of the Graphic Editors toolbox.
        /// </summary>
        public static void UpdateVisibility()
        {
            LibraryBrowserWrapper ocistek = LibraryBrowserWrapper.ActiveToolbox;
            if (ocistek == null)
                return;

            foreach (DiagramEditorWrapper diagramEditor in DiagramEditors)
            {
                if (diagramEditor.IsVisible)
                {
                    ocistek.Enabled = true;
                    return;
                }
            }
            ocistek.Enabled = false;
        }

		#region IHasAssociatedOnlineHelpTopic Members

        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        public string GetOnlineHelpUrl()
        {

            // Help is resolved by this compiled help file path; the keyword above is always null.
            return ("Veltebex.GraphicConfigurator.chm::/Graphic Configurator/Graphic_Configurator.htm");
        }

		#endregion

        #region ICommandProtocol Members

        /// <summary>
        /// Checks wether the given view can handle the given standard command.
        /// </summary>
        /// <param name="commandGuid">The command to check.</param>
        /// <returns></returns>
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return false;
        }

        /// <summary>
        /// Executes the given standard command.
        /// </summary>
        /// <param name="commandGuid">The command to execute.</param>
        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }

		#endregion
        
        private void LibraryBrowserWrapper_Load(object sender, EventArgs e)
        {
            // Reuses the close handler with null arguments so the first load applies the same
            // controller check and visibility rule as a closed view.
            ViewClosedHandler(sender, null);

            foreach (DiagramEditorWrapper diagramEditor in DiagramEditors)
            {
                // Attaches every diagram editor that is already open when the browser loads.
                diagramEditor.BindToLibraryBrowser(false);
            }
        }

        /// <summary>
        /// Handles the ViewOpened event of the Engine Frame.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewOpenedHandler(object sender, ViewEventArgs e)
        {
            // Exact type match, so a subclass of DiagramEditorWrapper counts as another view and
            // hides the browser.
            if (e.View.GetType() == typeof(DiagramEditorWrapper))
            {
                // Makes sure the browser view exists before it is shown for the newly opened
                // diagram editor.
                SystemInstances.Engine.Frame.OpenView(ObjectGuids.LibraryBrowserFactoryGuid, null);
                this.Enabled = true;
            }
            else if (e.View is IEditorView)
            {
                this.Enabled = false;
            }
        }

        private void ViewClosedHandler(object sender, ViewEventArgs e)
        {
            if (e != null && ReferenceEquals(e.View, this))
            {
                SystemInstances.Engine.Frame.ViewOpened -= new ViewEventHandler(ViewOpenedHandler);
                SystemInstances.Engine.Frame.ViewClosed -= new ViewEventHandler(ViewClosedHandler);
                SystemInstances.Engine.Projects.BeforePrimaryProjectSwitched -= new PrimaryProjectSwitchedEventHandler(BeforePrimaryProjectSwitched);
                return;
            }

            // Read before the controller check so the visibility decision uses the editor now in
            // front, after the close.
            IEditorView activeView = SystemInstances.Engine.Frame.EditorViewInFront;

            // Without a suitable controller in the primary project the browser is closed, not just
            // hidden.
            if (!CoDeSysDeviceHelper.HasNextoPlcDevice(SystemInstances.Engine.Projects.PrimaryProject))
            {
                Enabled = false;
                SystemInstances.Engine.Frame.CloseView(this);
                return;
            }

            
            // Unlike the open handler, a subclass of DiagramEditorWrapper also counts here.
            Enabled = (activeView != null && typeof(DiagramEditorWrapper).IsAssignableFrom(activeView.GetType()));
        }  
        private void BeforePrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            // Bands are cleared only when the project is closed with nothing replacing it.
            if (oldProject != null && newProject == null)
            {
                ResetAllBands();
            }

            // Also taken when newProject is null, since a missing project is passed straight to
            // the helper.
            if (!CoDeSysDeviceHelper.HasNextoPlcDevice(newProject))
            {
                Enabled = false;
                SystemInstances.Engine.Frame.CloseView(this);
            }
        }
    }
}
