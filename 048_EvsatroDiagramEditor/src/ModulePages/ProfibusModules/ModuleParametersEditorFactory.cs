using System;

using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.ModulePages.ProfibusModules
{
    /// <summary>
    ///      General Module Configuration ("ModuleParameters")
    /// </summary>
    [TypeGuid("{b17a85b6-4ee3-4700-9c55-a75e746266eb}")]
    public class ModuleParametersEditorFactory : IDeviceEditorFactory
    {
        /// <summary>
        /// Creates the specified editor with the specified device object.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <param name="paramFilter">The parameter filter.</param>
        /// <returns>Module parameters device editor.</returns>
        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            return new ModuleParametersDeviceEditor();
        }

        /// <summary>
        /// Gets the match.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <returns></returns>
        public int GetMatch(IDeviceObject deviceObject)
        {
            // Matches only when the device's connector 1 allows "ModuleParametersPage"; other
            // devices get -1 and fall back to other editors.
            if (Evsatro.Devices.ProfibusHelper.IsProfibusPonto(deviceObject.DeviceIdentification.Id))
            {
                foreach (IConnector6 connector in deviceObject.Connectors)
                {
                    if (connector.ConnectorId == 1)
                    {
                        foreach (string page in connector.AllowedPages)
                        {
                            if (page.Equals("ModuleParametersPage"))
                            {
                                return 1000;
                            }
                        }
                    }
                }
            }
            return -1;
        }
    }
}
