/*
 * Chooses ModuleParametersDeviceEditor for a device. GetMatch returns 1000 when
 * ProfibusHelper.IsProfibusPonto accepts the device id and the connector with id 1 lists
 * "ModuleParametersPage", the PageIdentifier of ModuleParametersPage, among its allowed pages.
 * Every other case gives -1. Create ignores its arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.ProfibusModules
{
	[TypeGuid("{b17a85b6-4ee3-4700-9c55-a75e746266eb}")]
	public class ModuleParametersEditorFactory : IDeviceEditorFactory
	{
		#region IDeviceEditorFactory Members

		public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
		{
			return new ModuleParametersDeviceEditor();
		}

		public int GetMatch(IDeviceObject deviceObject)
		{
			if (ProfibusHelper.IsProfibusPonto(deviceObject.DeviceIdentification.Id))
			{
				// look for page name in adapter connector
				IEnumerable connectors = deviceObject.Connectors;
				// The foreach casts every connector to IConnector6, so a connector that does not
				// implement it throws InvalidCastException.
				foreach (IConnector6 c in connectors)
				{
					if (c.ConnectorId == 1)
					{
						foreach (string page in c.AllowedPages)
						{
							if(page.Equals("ModuleParametersPage"))
							{
								return 1000;
							}
						}
					}
				}
			}
			return -1;			// not the right choice
		}

		#endregion
	}
}
