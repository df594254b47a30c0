namespace Evsatro.DiagramEditor.MastertoolConnector.Services
{
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeBase.Extensions;

    /// <summary>
    /// The Mastertool connector is the device's first connector, as NextoCpuMastertoolConnectorResolver
    /// reads it; -1 for no device or a device without connectors.
    /// </summary>
    [TypeGuid("{6D0F7E2A-3B5C-4E81-9A47-C2D18F5E6B93}")]
    internal class GetMastertoolConnectorId : IGetMastertoolConnectorId
    {
        public int Execute(IDeviceDescription deviceDescription)
        {
            return deviceDescription?.Connectors.GetFirstConnector()?.ConnectorId ?? -1;
        }

        public int Execute(IDeviceObject deviceObject)
        {
            return deviceObject?.Connectors.GetFirstConnector()?.ConnectorId ?? -1;
        }

        public int Execute(IEditor cpuEditor)
        {
            return Execute(cpuEditor?.GetObjectToRead().Object as IDeviceObject);
        }
    }
}
