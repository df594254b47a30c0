/*
 * Lets the device editor use a custom configurator page for bus connectors. GetMatch claims only
 * explicit connectors of module type 60006. Create then builds a BusWrapper from the device's
 * identification and name.
 */
namespace Evsatro.DiagramEditor.BusConnector;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

/// <summary>
/// Creates the custom connector editor.
/// </summary>
[TypeGuid("{CFF5756D-D2FE-43B6-BB87-3500B0B26666}")]
public class BusConnectorEditorFactory : IConnectorEditorFactory
{
    /// <inheritdoc/>
    public IConnectorEditor Create(IDeviceObject? deviceObject, IConnector connector, HideParameterDelegate paramFilter)
    {
        return new BusWrapper(deviceObject!.DeviceIdentification, deviceObject?.DeviceInfo?.Name);
    }

    /// <inheritdoc/>
    public int GetMatch(IDeviceObject? deviceObject, IConnector connector)
    {
        // A connector that is not explicit, or has any other module type, scores -1; a match
        // scores 1000.
        if (connector is not IExplicitConnector || connector.ModuleType != 60006)
        {
            return -1;
        }

        return 1000;
    }
}
