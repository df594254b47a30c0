/*
 * Tells the device editor framework which editor to use for a connector. GetMatch returns 1000
 * only when the device info has category 43000 and the connector's module type is 60002, and -1
 * otherwise. Create ignores its arguments and returns a new ComConnectorEditor.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.ComConnector
{
	[TypeGuid("8c9a9200-6343-45c0-b8f3-f18b7320e034")]

	public class ComConnectorFactory : IConnectorEditorFactory
	{
		#region IConnectorEditorFactory Members

		public IConnectorEditor Create(
			IDeviceObject deviceObject, 
			IConnector connector, 
			HideParameterDelegate paramFilter)
		{
			return new ComConnectorEditor();			
		}

		public int GetMatch(
			IDeviceObject deviceObject, 
			IConnector connector)
		{
			if (DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43000) &&
				connector.ModuleType == 60002)
			{
				return 1000; // exact matching
			}
			return -1;			// not the right choice
		}

		#endregion 
	}
}
