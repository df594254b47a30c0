/*
 * Wraps HeadParametersControl as a device-editor page. The constructor builds the control from the
 * frame, and the page exposes it under a localized name and a fixed identifier. Reload, Save,
 * command and selection calls are forwarded to the control. Marking is ignored, and GetSelection
 * always reports no selection. Disposing the page disposes the control and clears the reference,
 * so a second Dispose does nothing.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using System.Windows.Forms;
using CodeBaseUI.DeviceEditor;
using System.Drawing;

namespace Evsatro.DiagramEditor.ModulePages.Heads {
	[TypeGuid("{0655a12e-a0a0-499b-82a8-53944f46c1ed}")]
	public class HeadParametersPage : ICodeBaseEditorPage {
		private HeadParametersControl _control;

		public HeadParametersPage(IDeviceEditorFrame deviceEditorFrame) {
			_control = new HeadParametersControl(deviceEditorFrame);
		}

		#region ICodeBaseEditorPage Members

		public Control Control {
			get { return _control; }
		}

		public Icon Icon {
			get {
				// The page has no icon.
				return null;
			}
		}

		public string PageName {
			get {
				return Evsatro.Resources.Strings.HeadParametersPage_Name;
			}
		}

		public string PageIdentifier {
			get {
				// The identifier is a fixed string and is not localized, unlike PageName.
				return "HeadParameters";
			}
		}

		public void Reload() {
			_control.Reload();
		}

		public void Save() {
			_control.Save();
		}

		public bool CanExecuteStandardCommand(Guid commandGuid) {
			return _control.CanExecuteStandardCommand(commandGuid);
		}

		public void ExecuteStandardCommand(Guid commandGuid) {
			_control.ExecuteStandardCommand(commandGuid);
		}

		public void Mark(long nPosition, int nLength, object tag) {
			// nop
		}

		public void Select(long nPosition, int nLength) {
			_control.SelectPosition(nPosition, nLength);
		}
		public void UnmarkAll(object tag) {
			// nop
			
		}

		/// <summary>
		/// A position of -1 with zero offset and zero length means nothing is selected.
		/// </summary>
		public void GetSelection(out long lPosition, out short sOffset, out int nLength) {
			lPosition = -1;
			sOffset = 0;
			nLength = 0;
		}

		public bool CanSelect(long position, int length) {
			return _control.CanSelectPosition(position, length);
		}

		#endregion

		#region IDisposable Members

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// After disposal _control is null, so any member other than Dispose that uses it would
		/// throw NullReferenceException.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (disposing) {
				if (_control != null) {
					_control.Dispose();
					_control = null;
				}
			}
		}

		#endregion
	}
}
