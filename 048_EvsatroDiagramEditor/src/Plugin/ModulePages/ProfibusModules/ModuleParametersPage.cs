/*
 * Editor page that shows the given data elements in a GeneralParametersControl and saves through
 * the control as soon as it reports a change: each Dirty event calls _control.Save. Reload is
 * forwarded to the control. The Dirty handler is detached when the control is disposed.
 */
using System;
using System.Windows.Forms;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Utilities;
using Evsatro.Forms.ModulePages.GeneralParameters;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;
using System.Drawing;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.ProfibusModules
{
	[TypeGuid("{b74fc63c-2c30-45e1-bd2c-62ed7564a8ae}")]

	public class ModuleParametersPage : IEditorPage, IEditorPageAppearance
	{
		private GeneralParametersControl _control;

		public ModuleParametersPage(IDataElement[] dataElements, Editor deviceEditor)
		{
			_control = new GeneralParametersControl(dataElements, deviceEditor);
			_control.Dirty += OnDirty;
			_control.Disposed += OnControlDisposed;
		}

		#region IEditorPage Members

		public Control Control { get { return _control; } }

		public Icon Icon { get { return null; } }

		public string PageName { get { return Strings.ModuleParametersPage_Name; } }

		public string PageIdentifier { get { return "ModuleParametersPage"; } }

		public void Reload()
		{
			_control.Reload();
		}

		#endregion

		private void OnControlDisposed(object sender, EventArgs e)
		{
			// Removing with a new delegate works because delegates with the same target and method
			// compare equal.
			_control.Dirty -= new EventHandler(OnDirty);
		}

		private void OnDirty(object sender, EventArgs e)
		{
			_control.Save();
		}
	}
}
