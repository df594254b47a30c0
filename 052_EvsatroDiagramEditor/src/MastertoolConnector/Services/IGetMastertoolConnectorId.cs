namespace Evsatro.DiagramEditor.MastertoolConnector.Services
{
    using global::_3S.ElreVia.Core.Objects;
    using global::_3S.ElreVia.DeviceObject;

    /// <summary>
    /// The three overloads differ only in where they start the lookup; -1 means no such connector.
    /// </summary>
    public interface IGetMastertoolConnectorId
    {
        /// <summary>
        /// Gets the ConnectorId from the Siemens default connector which can be found in every
        /// hardware description.
        /// </summary>
        /// <param name="deviceDescription">The device description.</param>
        /// <returns>The ConnectorId from the Siemens default connector which can be found in every
        /// hardware description when the cpu is from Siemens; -1 otherwise.</returns>
        int Execute(IDeviceDescription deviceDescription);

        /// <summary>
        /// Gets the ConnectorId from the Siemens default connector which can be found in every
        /// hardware description.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <returns>The ConnectorId from the Siemens default connector which can be found in every
        /// hardware description when the cpu is from Siemens; -1 otherwise.</returns>
        int Execute(IDeviceObject deviceObject);

        /// <summary>
        /// Gets the ConnectorId from the Siemens default connector which can be found in every
        /// hardware description.
        /// </summary>
        /// <param name="cpuEditor">This is the NEXTO cpu editor which contains the devices in the PLC.</param>
        /// <returns>The ConnectorId from the Siemens default connector which can be found in every
        /// hardware description when the cpu is from Siemens; -1 otherwise.</returns>
        int Execute(IEditor cpuEditor);
    }
}
