/*
 * Device editor that shows one page of module parameters collected from two connectors of the
 * device. The first Reload, while Pages is still null, gathers up to three parameters: ids
 * 0x8500007A and 0x8500007B from connector 36, and 0x85000084 from connector 33 or, if that
 * connector is absent, from connector 36. It wraps them in a ModuleParametersPage bound to an
 * Editor over the device's meta object. Every Reload then refreshes that page.
 */
using System.Collections.Generic;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources;
using Evsatro.Utilities;
using _3S.ElreVia.Core.Components;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.ProfibusModules
{
	[TypeGuid("{330ed170-1be0-466c-8d5c-11ebb89a68a0}")]

	public class ModuleParametersDeviceEditor : BaseConfigurationEditor
	{
		private ModuleParametersPage _moduleParametersPage;

		#region IDeviceEditor Members

		public override void Reload()
		{
			if (Pages == null) //setup
			{
				IDeviceObject deviceObject = DeviceEditorFrame.GetDeviceObject(false);
				List<IDataElement> parameters = new List<IDataElement>();

				IConnector adapterConnector = ParameterHelper.GetConnector(deviceObject, 36);
				if (adapterConnector != null)
				{
					// Each parameter is added only if the connector has it, so the list can end up
					// empty and the page is still built.
					IParameter convertMessages = ParameterHelper.GetConnectorParameter(0x8500007A, adapterConnector);
					if (convertMessages != null)
						parameters.Add(convertMessages);

					IParameter useDPRecords = ParameterHelper.GetConnectorParameter(0x8500007B, adapterConnector);
					if (useDPRecords != null)
						parameters.Add(useDPRecords);
				}

				//parameters from node
				IConnector nodeConnector = ParameterHelper.GetConnector(deviceObject, 33);

				if (nodeConnector != null || adapterConnector != null)
				{
					// if node connector is not found (like in case of the slave device)
					// search for the same parameter in the adapter connector
					IConnector connectorWithParameters = nodeConnector != null ? nodeConnector : adapterConnector;

					IParameter oblerioParameters = ParameterHelper.GetConnectorParameter(0x85000084, connectorWithParameters);
					if (oblerioParameters != null)
						parameters.Add(oblerioParameters);
				}

				_moduleParametersPage = new ModuleParametersPage(parameters.ToArray(), new Editor(deviceObject.MetaObject));
				Pages = new IEditorPage[] { _moduleParametersPage };
			}
			
			// On the first call this refreshes the page just built; on later calls it is the only
			// work Reload does.
			_moduleParametersPage.Reload();
		}

		#endregion
	}
}
