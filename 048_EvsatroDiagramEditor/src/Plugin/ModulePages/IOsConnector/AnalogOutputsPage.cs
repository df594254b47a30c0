/*
 * Wraps AnalogOutputsControl as the analog outputs page of a connector editor; the control gets
 * the editor frame when the page is built. Reload does not use the connector it is given: the
 * control reloads from its frame. Save writes through the control after the compare-diff check.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Plugin.ModulePages;
using Evsatro.Forms.ModulePages.IOsConnector;
using Evsatro.Resources;
using Evsatro.Utilities;
using System.Drawing;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.IOsConnector
{
	[TypeGuid("62ae32ad-c52b-4c5b-9a73-0c9510aa9bd2")]
	class AnalogOutputsPage : IEditorPage, IConnectorConfigPage, IEditorPageAppearance
	{
		private IConnectorEditor _editor;
		private AnalogOutputsControl _control;

		public AnalogOutputsPage(IConnectorEditor editor)
			: base()
		{
			_editor = editor;
			_control = new AnalogOutputsControl(editor.ConnectorEditorFrame);
		}

		#region IEditorPage members
		public System.Windows.Forms.Control Control
		{
            get { return _control; }
        }

        public Icon Icon
        {
            get { return null; }
        }

		public string PageIdentifier
		{
            get { return "AnalogOutputsPage"; }
		}

		public string PageName
		{
			get
			{
				return Strings.IoConnectorAnalogOutputsPage_Name;
			}
		}

		#endregion

		#region IConnectorConfigPage Members

		public void Reload(IConnector connector)
		{
			_control.Reload();
		}

		public void Save(IConnector connector)
		{
			try
			{
				// A CancelledByUserException from this check skips the control's save, so this
				// page leaves the connector unchanged.
				CompareDiffHelper.LookingForCompareDiffView();
				_control.Save(connector);
			}
			catch (CancelledByUserException ex)
			{
				// Always true for a caught exception, so the cancellation is always reported with
				// this message.
				if(ex != null)
				{
					VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
				}
			}
		}

		#endregion
	}
}
