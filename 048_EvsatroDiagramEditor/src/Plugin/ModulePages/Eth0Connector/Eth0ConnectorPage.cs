/*
 * Editor page that wraps an Eth0PageControl for one connector. Reload fills the control, passing
 * whether the project has a Modbus TCP head CPU, and sets _loading so the control's Dirty events
 * raised meanwhile are ignored. Save writes the control back after the compare-view check. The
 * advanced button opens Eth0AdvancedSettingsForm, fills it from the connector fetched for reading
 * and writes only to the connector fetched for modification after OK.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.ModulePages.Eth0Connector;
using Evsatro.Forms.ModulePages.General;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.Compatibility;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.Eth0Connector
{
    [TypeGuid("c34d393d-0f5f-4d3c-9a08-006445ddbbf6")]
    public class Eth0ConnectorPage : IEditorPage, IConnectorConfigPage, IEditorPageAppearance
    {
        private IConnectorEditor _editor;
        private Eth0PageControl _control;
        private bool _loading;

        public Eth0ConnectorPage(IConnectorEditor editor)
        {
            _editor = editor;
            
            _control = new Eth0PageControl();
            _control.AdvancedButtonClick += OnAdvancedButtonClick;
            _control.Dirty += ControlUpdated;
        }

        #region IEditorPageAppearance Members

        public Control Control
        {
            get
            {
                return _control;
            }
        }

        public Icon Icon
        {
            get
            {
                return null;
            }
        }

        public string PageIdentifier
        {
            get
            {
                return "Eth0ConnectorEditor";
            }
        }

        public string PageName
        {
            get
            {
                return Strings.Eth0ConnectorParametersPage;
            }
        }

        #endregion

        #region IConnectorConfigPage Members

        public void Reload(IConnector connector)
        {
            _loading = true;
            bool hasModbusTcpHeadCpu = Specials.ModbusTcpHeads.Helper.HasModbusTcpHeadCpu(_editor.ConnectorEditorFrame.Editor.ProjectHandle);

            _control.Reload(connector, hasModbusTcpHeadCpu);

            _loading = false;
        }

        public void Save(IConnector connector)
        {
	        // If the compare-view check throws CancelledByUserException, nothing is saved and an
	        // error box is shown instead.
	        try
	        {
		        CompareDiffHelper.LookingForCompareDiffView();
		        _control.Save(connector);
	        }
	        catch(CancelledByUserException)
	        {
		        VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
	        }
        }

        #endregion

        private void ControlUpdated(object sender, EventArgs e)
        {
            // Reacts to Dirty only outside Reload, and reloads the editor only when
            // GetObjectToModify returns null.
            if (!_loading && _editor.ConnectorEditorFrame.Editor.GetObjectToModify() == null)
            {
                _editor.Reload();
            }
        }

        private void OnAdvancedButtonClick(object sender, EventArgs e)
        {
            int key = _editor.ConnectorId;
            // Passing false fetches the connector for reading; the form is filled from it.
            IConnector connector = _editor.ConnectorEditorFrame.GetConnector(key, false);

            try
            {
				CompareDiffHelper.LookingForCompareDiffView();

				using (Eth0AdvancedSettingsForm form = new Eth0AdvancedSettingsForm())
	            {
					form.Reload(connector);

		            // While logged in the form is opened read-only.
		            if (CoDeSysDeviceHelper.IsLoggedIn) 
		            {
			            form.SetReadOnlyForm();
		            }

		            // Any result other than OK leaves the connector untouched; the using block
		            // still disposes the form.
		            if (form.ShowDialog(SystemInstances.FrameForm) != DialogResult.OK)
		                return;

		            // Only now is the connector fetched with true, for modification; if that
		            // yields null the form's values are dropped.
		            connector = _editor.ConnectorEditorFrame.GetConnector(key, true);
		            if (connector != null)
		            {
			            form.Save(connector);
		            }
	            }
            }
            catch(CancelledByUserException)
            {
	            VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
            }
        }
    }
}
