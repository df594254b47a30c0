/*
 * Hosts FastOutputsPageControl as the fast outputs page of a connector editor, built with the
 * editor frame at construction. Reload leaves the passed connector unused and asks the control to
 * refresh. Save calls the compare-diff check before the control writes into the connector.
 */
using System.Windows.Forms;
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
	[TypeGuid("D2015B50-E57F-4FB6-8327-9F20DADCD622")]
	public class FastOutputsPage : IEditorPage, IConnectorConfigPage, IEditorPageAppearance
	{
		private IConnectorEditor _editor;
		private FastOutputsPageControl _control;

		public FastOutputsPage(IConnectorEditor editor)
			: base()
		{
			_editor = editor;
			_control = new FastOutputsPageControl(editor.ConnectorEditorFrame);
		}

		#region IEditorPage members
		public Control Control
		{
            get { return _control; }
        }

        public Icon Icon
        {
            get { return null; }
        }

		public string PageIdentifier
		{
            get { return "FastOutputsPage"; }
		}

		public string PageName
		{
			get { return Strings.IoConnectorFastOutputsPage_Name; }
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
				// Throwing CancelledByUserException here means the control never saves; the error
				// box below is shown instead.
				CompareDiffHelper.LookingForCompareDiffView();
				_control.Save(connector);
			}
			catch (CancelledByUserException ex)
			{
				if(ex != null)
				{
					// Shown for every cancellation, because the null test above cannot fail.
					VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
				}
			}
		}

		#endregion
	}
}
