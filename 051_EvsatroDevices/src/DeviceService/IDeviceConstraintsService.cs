namespace DeviceService
{
    using System.Collections.Generic;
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

    public interface IDeviceRelationship
    {
        IDeviceRelationshipFilter Filter { get; }

        bool MatchChild(IDeviceIdentification childIdentification);
    }

    public interface IDeviceRelationshipFilter
    {
        IEnumerable<IDeviceIdentificationMatch> Includes { get; }

        /// <summary>
        /// Null when the parent has no limit on its children.
        /// </summary>
        int? MaxChildrenCount { get; }
    }

    public interface IDeviceIdentificationMatch
    {
        bool MatchDevice(IDeviceIdentification deviceIdentification);

        /// <summary>Gets how many devices the include admits, or null for no limit.</summary>
        int? MaxCount { get; }

        /// <summary>Gets the names of the interfaces the include lists for the device (none if it lists none).</summary>
        IEnumerable<string> Interfaces { get; }
    }
}
