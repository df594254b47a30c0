/*
 * Builds a single ModuleParametersPage once per editor from up to three connector parameters of
 * the device, and reloads that page on every Reload call. Two timeout parameters come from
 * connector 36. A third comes from connector 33, or from connector 36 when 33 is absent. Any
 * parameter that cannot be found is left out of the page.
 */
using System.Collections.Generic;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.ModulePages.ProfibusModules
{
	/// <summary>
	/// ModuleParameters
	/// </summary>
	[TypeGuid("{330ed170-1be0-466c-8d5c-11ebb89a68a0}")]
	public class ModuleParametersDeviceEditor : BaseConfigurationEditor
	{
        /// <summary>
        /// Created on the first Reload and reused by every later one.
        /// </summary>
        private ModuleParametersPage _moduleParametersPage;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleParametersDeviceEditor"/> class.
        /// </summary>
        public ModuleParametersDeviceEditor()
        {
        }

        /// <summary>
        /// Fills the editor page with data.
        /// Reloads this instance.
        /// </summary>
        public override void Reload()
        {
            // Pages is null only before the first Reload, so the device lookup and page
            // construction run once; later calls only reload the existing page.
            if (this.Pages == null)
            {
                IDeviceObject deviceObject = this.DeviceEditorFrame.GetDeviceObject(false);

                List<IDataElement> dataElementList = new List<IDataElement>();

                IConnector parameterConnector = ParameterHelper.GetConnector(deviceObject, 36);
                if (parameterConnector != null)
                {
                    IParameter communicationTimeoutParameter = ParameterHelper.GetConnectorParameter(2231369850L, parameterConnector);
                    if (communicationTimeoutParameter != null)
                    {
                        dataElementList.Add(communicationTimeoutParameter);
                    }
                    IParameter communicationTimeoutAsmParameter = ParameterHelper.GetConnectorParameter(2231369851L, parameterConnector);
                    if (communicationTimeoutAsmParameter != null)
                    {
                        dataElementList.Add(communicationTimeoutAsmParameter);
                    }
                }
                // Connector 33 is preferred for parameter 2231369860. With only connector 36
                // present, the same ID is looked up there, and with neither connector the
                // parameter is skipped.
                IConnector systemParameterConnector = ParameterHelper.GetConnector(deviceObject, 33);
                if (systemParameterConnector != null || parameterConnector != null)
                {
                    IConnector foundConnector = systemParameterConnector != null ? systemParameterConnector : parameterConnector;
                    IParameter parameter = ParameterHelper.GetConnectorParameter(2231369860L, foundConnector);
                    if (parameter != null)
                    {
                        dataElementList.Add(parameter);
                    }
                }

                // The list may be empty, in which case the page is built with no data elements;
                // the Editor wraps the device's meta object.
                this._moduleParametersPage = new ModuleParametersPage(dataElementList.ToArray(), new Editor(deviceObject.MetaObject));
                this.Pages = new IEditorPage[] { this._moduleParametersPage };
            }
            // Runs on every call, including the first one right after the page is built.
            this._moduleParametersPage.Reload();
        }
	}
}
