/*
 * Editor page that shows the current drawn in the rack holding the edited module, and rebuilds
 * itself lazily. Object manager add, modify and remove events only set _needUpdate. On the next
 * Application.Idle, OnApplicationIdle calls Reload, which looks up the rack, disposes the old
 * content of mainPanel and adds a fresh RackInformationControl. The subscriptions made in the
 * constructor are removed when the page is disposed.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Plugin.Commands;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.ShapeControllers.Racks;
using Evsatro.Devices.Products;
using Evsatro.Utilities;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Evsatro.Utilities.Compatibility;
using Evsatro.Controls;
using Evsatro.Localization;
using System.Drawing;
using Evsatro.DiagramEditor.Configurable.Commands;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
	[TypeGuid("{5bf14896-a33e-4d36-ac73-dc5c08517d29}")]
	public partial class CurrentInformationPage : UserControl, IEditorPage, IEditorPageAppearance
	{
		private IDeviceEditor _deviceEditor;
		private DiagramEditorWrapper _diagramEditor;
		/// <summary>
		/// Dirty flag checked on idle; it starts true so the first idle after construction fills
		/// the page.
		/// </summary>
		private bool _needUpdate;

		public CurrentInformationPage(IDeviceEditor deviceEditor)
		{
			_deviceEditor = deviceEditor;
			InitializeComponent();
			Application.Idle += OnApplicationIdle;

			SystemInstances.ObjectMgr.ObjectAdded += ObjectMgr_ObjectAdded;
			SystemInstances.ObjectMgr.ObjectModified += ObjectMgr_ObjectModified;
			SystemInstances.ObjectMgr.ObjectRemoved += ObjectMgr_ObjectRemoved;
			Disposed += OnPageDisposed;
			_needUpdate = true;
		}

		public Control Control
		{
			get
			{
				return this;
			}
		}

		public Icon Icon
		{
			get
			{
				return null;
			}
		}

		public string PageName
		{
			get
			{
				return Strings.CurrentInformationPage_PageName;
			}
		}

		public string PageIdentifier
		{
			get
			{
				return "NX800Configuration";
			}
		}

		/// <summary>
		/// Returns the first open view that is a DiagramEditorWrapper and caches it; while none is
		/// found the field stays null and the views are scanned again on the next call.
		/// </summary>
		private DiagramEditorWrapper DiagramEditor
		{
			get
			{
				if (_diagramEditor == null)
				{
					foreach (IView v in SystemInstances.Engine.Frame.GetViews())
					{
						_diagramEditor = v as DiagramEditorWrapper;
						if (_diagramEditor != null) break;
					}
				}

				return _diagramEditor;
			}
		}

		public void Reload()
		{
			// Não executar o Load se formulário está sendo deletado.
			if (IsDisposed)
				return;

			if (DiagramEditor == null)
				return;

			SuspendLayout();

			IEditor editor = _deviceEditor.DeviceEditorFrame.Editor;

			int projectHandle = editor.ProjectHandle;
			Guid objectId = editor.ObjectGuid;

			DiagramEditor!.DeselectAllObjects();

			Rack rack = ProductHelper.GetRackFromModule(projectHandle, objectId);

			DiagramEditor!.ResetSelection();

			Control.ControlCollection controls = mainPanel.Controls;

			// Disposing a child removes it from mainPanel.Controls, so the loop walks backwards to
			// keep the remaining indices valid.
			for (int i = controls.Count - 1; i >= 0; i--)
				controls[i].Dispose();
			controls.Clear();

			var rackInformationControl = new RackInformationControl();
			rackInformationControl.Dock = DockStyle.Top;
			// A RackInformationControl only ever appends rows, so a new one is built on each
			// reload; when the module has no rack the panel stays empty and the unused control is
			// disposed.
			if (rack is not null)
			{
				rackInformationControl.SetRack(rack, false);
				controls.Add(rackInformationControl);
			}
			else
			{
				rackInformationControl.Dispose();
			}
			ResumeLayout(true);
		}

		private void ObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e)
		{
			_needUpdate = true;
		}

		private void ObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
		{
			_needUpdate = true;
		}

		private void ObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
		{
			_needUpdate = true;
		}

		private void OnApplicationIdle(object sender, EventArgs e)
		{
			if (_needUpdate)
			{
				Reload();
				// The flag is cleared even when Reload returned early (page disposed or no diagram
				// view), so the page then waits for the next object event.
				_needUpdate = false;
			}
		}

		private void OnPageDisposed(object sender, EventArgs e)
		{
			// Application.Idle is static, so without these removals the disposed page would stay
			// referenced and keep being called.
			Application.Idle -= OnApplicationIdle;
			SystemInstances.ObjectMgr.ObjectAdded -= ObjectMgr_ObjectAdded;
			SystemInstances.ObjectMgr.ObjectModified -= ObjectMgr_ObjectModified;
			SystemInstances.ObjectMgr.ObjectRemoved -= ObjectMgr_ObjectRemoved;
		}
	}
}
