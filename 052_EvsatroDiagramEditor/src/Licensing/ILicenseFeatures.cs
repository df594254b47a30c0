namespace Evsatro.DiagramEditor.Licensing
{
    using global::_3S.ElreVia.Core.Device;
    using global::_3S.ElreVia.Core.Objects;

    /// <summary>
    /// License checks that gate expansion, protocol, redundancy and device features in the editor.
    /// </summary>
    public interface ILicenseFeatures
    {
        /// <summary>
        ///     Gets a string that identifies the type of the license
        /// </summary>
        string OperationMode { get; }

        /// <summary>
        ///     Check if the license allows expansions by the data bus that is connected to the CPU.
        /// </summary>
        /// <returns>True if it is allowed.</returns>
        bool IsBusExpansionAllowed();

        /// <summary>
        ///     Check if the license allows expansions by ethernet bus.
        /// </summary>
        /// <returns>True if it is allowed.</returns>
        bool IsEthernetExpansionAllowed();

        /// <summary>
        ///     Check if the license allows Profibus DP master
        /// </summary>
        /// <returns>True if it is allowed.</returns>
        bool IsProfibusAllowed();

        /// <summary>
        ///     Check if the license allows device redundancy.
        /// </summary>
        /// <returns>True if it is allowed.</returns>
        bool IsRedundancyAllowed();

        /// <summary>
        ///     Check if the license allows redundancy on data buses.
        /// </summary>
        /// <returns>True if it is allowed.</returns>
        bool IsBusRedundancyAllowed();

        /// <summary>
        ///     Check if the license allows DNP3 master.
        /// </summary>
        /// <returns>True if it is allowed.</returns>
        bool IsDnp3ProtocolAllowed();
        
        /// <summary>
        ///     Check if the license allows IEC61850.
        /// </summary>
        /// <returns>True if it is allowed</returns>
        bool IsIec61850Allowed();

        /// <summary>
        ///     Check if the license allows XML import of safety PROFIsafe modules.
        /// </summary>
        /// <returns>True if it is allowed.</returns>
        bool IsSafetyImportAllowed();

        /// <summary>
        ///     Check if the license allows Nic Team settings for the CPU
        /// </summary>
        /// <returns>True if it is allowed.</returns>
        bool IsXtormNicTeamingAllowed();

        /// <summary>
        ///     Checks if the device is allowed by the license.
        ///     Some licenses allows only for slow controlers and others allowes only fast controlers.
        ///     It throws an exception if the cpu device stub is null or does not have a plc device identification.
        /// </summary>
        /// <param name="cpuStub">A stub from the device that is being checked by the license.</param>
        bool IsDeviceCompatibleToLicense(IMetaObjectStub cpuStub);

        /// <summary>
        ///     Checks if the PLC device is allowed by the license.
        ///     Some licenses allows only for slow controlers and others allowes only fast controlers
        /// </summary>
        /// <param name="cpuIdent">The device identification to be checked by the license.</param>
        bool IsDeviceCompatibleToLicense(IDeviceIdentification cpuIdent);

        /// <summary>
        ///     Checks if the device is allowed by the license.
        /// </summary>
        /// <param name="deviceStub">A stub from the device that is being checked by the license.</param>
        bool IsDeviceUnsupported(IMetaObjectStub deviceStub);
    }
}
