namespace Evsatro.DiagramEditor
{
    using global::_3S.ElreVia.Core.Device;

    /// <summary>
    /// Settings that depend on the target device, looked up by its identification.
    /// </summary>
    public interface ILocalTargetSettings
    {
        /// <summary>
        /// Default cycle interval for the main task that the wizard creates for this target.
        /// </summary>
        int GetMainTaskDefaultInterval(IDeviceIdentification targetIdentification);

        /// <summary>
        /// Returns information about the ordering of data bytes of the target device.
        /// </summary>
        /// <param name="deviceIdentification">The plc device identification for which the ordering info is going to be retrieved.</param>
        /// <returns>True if the target indentification has a motorola byte order. False in otherwise.</returns>
        bool GetMotorolaByteOrder(IDeviceIdentification deviceIdentification);
        
        /// <summary>
        /// Returns a value indicating the maximum number of ethernet expansions that the controller supports.
        /// </summary>
        /// <param name="targetIdentification">The target device identification for which the value is going to be retrieved.</param>
        /// <returns>The maximum number of ethernet expansions that the controller supports.</returns>
        int GetMaximumEthernetExpansions(IDeviceIdentification targetIdentification);
        
        /// <summary>
        /// Returns a value indicating the maximum number of profibus expansions that the controller supports.
        /// </summary>
        /// <param name="targetIdentification">The target device identification for which the value is going to be retrieved.</param>
        /// <returns>The maximum number of profibus expansions that the controller supports.</returns>
        int GetMaximumProfibusExpansions(IDeviceIdentification targetIdentification);
        
        /// <summary>
        /// Returns a value indicating whether the controller has redundant ethernet expansions support.
        /// </summary>
        /// <param name="targetIdentification">The target device identification for which the value is going to be retrieved.</param>
        /// <returns>True if the controller has redundant ethernet expansions support; false otherwise.</returns>
        bool HasSupportRedundantEthernetExpansions(IDeviceIdentification targetIdentification);
        
        /// <summary>
        /// Returns a value indicating whether the controller has redundant profibus expansions support.
        /// </summary>
        /// <param name="targetIdentification">The target device identification for which the value is going to be retrieved.</param>
        /// <returns>True if the controller has redundant profibus expansions support; false otherwise.</returns>
        bool HasSupportRedundantProfibusExpansions(IDeviceIdentification targetIdentification);

        /// <summary>
        /// Gets a value indicating whether the current target must install the BillOfMaterialConfig feature.
        /// </summary>
        /// <param name="deviceIdentification">The device identification of the target.</param>
        /// <returns>True if it should install.</returns>
        bool ShouldInstallBillOfMaterials(IDeviceIdentification deviceIdentification);

        /// <summary>
        /// Gets a value indicating whether the current target must install the ConfigConsumption feature.
        /// </summary>
        /// <param name="deviceIdentification">The device identification of the target.</param>
        /// <returns>True if it should install.</returns>
        bool ShouldInstallConfigConsumption(IDeviceIdentification deviceIdentification);

        /// <summary>
        /// Gets a value indicating whether the current target must install the GvlIoQualities feature.
        /// </summary>
        /// <param name="deviceIdentification">The device identification of the target.</param>
        /// <returns>True if it should install.</returns>
        bool ShouldInstallGvlIoQualities(IDeviceIdentification deviceIdentification);
    }
}
