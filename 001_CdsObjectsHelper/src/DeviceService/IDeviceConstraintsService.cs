namespace DeviceService
{
    using _3S.ElreVia.Core.Device;

    /// <summary>
    /// Which devices a parent device accepts as children under a given PLC.
    /// </summary>
    public interface IDeviceConstraintsService
    {
        /// <summary>
        /// The relationship the parent has under the PLC, or null when none is known.
        /// </summary>
        IDeviceRelationship GetDeviceRelationship(IDeviceIdentification plcIdentification, IDeviceIdentification parentIdentification);

        /// <summary>
        /// False when no relationship decides; otherwise true, with acceptable telling whether the
        /// child may be placed below the parent.
        /// </summary>
        bool VerifyParentChildRelationshipForPlc(IDeviceIdentification plcIdentification, IDeviceIdentification parentIdentification, IDeviceIdentification childIdentification, out bool acceptable);
    }
}
