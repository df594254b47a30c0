using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core;

namespace Evsatro.DiagramEditor.ModulePages.ComConnector
{
    [TypeGuid("8c9a9200-6343-45c0-b8f3-f18b7320e034")]
    public class ComConnectorFactory : IConnectorEditorFactory
	{
		#region IConnectorEditorFactory Members
        /// <summary>
        /// Creates the specified editor with the specified device object and connector.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <param name="connector">The connector.</param>
        /// <param name="paramFilter">The parameter filter.</param>
        /// <returns></returns>
		public IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter)
		{
			return new ComConnectorEditor();
		}

        /// <summary>
        /// Gets the match.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <param name="connector">The connector.</param>
        /// <returns></returns>
		public int GetMatch(IDeviceObject deviceObject, IConnector connector)
		{
			// Only explicit connectors of module type 60002 on a CPU device get this editor; the
			// score 1000 makes it win over generic editors, and -1 declines the connector.
			if (AP.NextoSystem.Looks.Cpu.IsDevice(deviceObject) && connector is IExplicitConnector && connector.ModuleType == 60002)
            {
                return 1000;
            }
			return -1;
        }
        #endregion IConnectorEditorFactory Members
	}
}
