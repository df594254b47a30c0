/*
 * Binds two device parameters to the panel's WinForms controls through a FormParameterLoader. The
 * constructor gets a device adapter from AP's factory, registers two general-parameter binding
 * types on it, and hands it to the loader together with the frame's editor and the designer's
 * error provider. Reload, Save and selection calls go straight to that loader, and no standard
 * command is ever handled.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CodeBaseUI.DeviceEditor;
using CodeBaseUI.Loader;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.ModuleBindings.CPUs;
using DeviceBinding;

namespace Evsatro.DiagramEditor.ModulePages.Heads {
    public partial class HeadParametersControl : UserControl {
		private FormParameterLoader _loader;
		private IDeviceEditorFrame _deviceEditorFrame;

		public HeadParametersControl(IDeviceEditorFrame deviceEditorFrame) {
			InitializeComponent();

			_deviceEditorFrame = deviceEditorFrame;
			IDeviceAdapter deviceAdapter = AP.Deps.DeviceAdapterFactory.Create();
			deviceAdapter.AddDeviceBindType(typeof(NX5100GeneralParametersBinding));
			deviceAdapter.AddDeviceBindType(typeof(NX5101GeneralParametersBinding));

			// The frame must also implement IEditorView, or this cast throws InvalidCastException.
			_loader = new FormParameterLoader(
				deviceAdapter,
				((IEditorView)deviceEditorFrame).Editor,
				errorProvider
			);

			_loader.LoadControl("HotSwap", hotSwapModeCombo, hotSwapModeLabel);
			_loader.LoadControl("StopApplicationIfNoComm", stopApplicationIfNoConnections, null);
		}

		public void Reload() {
			_loader.Reload();
		}

		public void Save() {
			_loader.Save(false, false);
		}

		/// <summary>
		/// Only the position decides; the length is ignored.
		/// </summary>
		public bool CanSelectPosition(long position, int length) {
			return _loader.CanSelect(position);
		}

		public void SelectPosition(long position, int length) {
			_loader.Select(position);
		}

		/// <summary>
		/// Returns false for every command, so the empty ExecuteStandardCommand below has nothing
		/// to run.
		/// </summary>
		public bool CanExecuteStandardCommand(Guid commandGuid) {
			return false;
		}

		public void ExecuteStandardCommand(Guid commandGuid) {
		}
	}
}
