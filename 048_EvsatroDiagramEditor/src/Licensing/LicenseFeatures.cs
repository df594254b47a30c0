namespace Evsatro.DiagramEditor.Licensing
{
    using System;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using CodeObject;
    using Evsatro.Utilities;
    using Key;

    /// <summary>
    /// The licence's features, read from the licence's operation mode (the product code of the licence found). The
    /// fieldbus and redundancy features are those of the "Advanced" and "Professional" licences, as the verifiers that
    /// read the mode themselves say; the other features are taken to follow the same licences. The devices a licence
    /// allows are those <see cref="LicensePermissions"/> holds.
    /// </summary>
    [TypeGuid("{5b2e8c41-7d93-4f06-a1e8-3c9d2b6f0a57}")]
    public class LicenseFeatures : ILicenseFeatures
    {
        public string OperationMode => SoftwareInformation.Instance.License.ProductCode.OperationMode;

        private bool IsFullLicense => OperationMode == "Advanced" || OperationMode == "Professional";

        public bool IsBusExpansionAllowed() => IsFullLicense;

        public bool IsEthernetExpansionAllowed() => IsFullLicense;

        public bool IsProfibusAllowed() => IsFullLicense;

        public bool IsRedundancyAllowed() => IsFullLicense;

        public bool IsBusRedundancyAllowed() => IsFullLicense;

        public bool IsDnp3ProtocolAllowed() => IsFullLicense;

        public bool IsIec61850Allowed() => IsFullLicense;

        public bool IsSafetyImportAllowed() => IsFullLicense;

        public bool IsXtormNicTeamingAllowed() => IsFullLicense;

        public bool IsDeviceCompatibleToLicense(IMetaObjectStub cpuStub)
        {
            if (cpuStub == null)
            {
                throw new ArgumentNullException(nameof(cpuStub));
            }
            return IsDeviceCompatibleToLicense(cpuStub.GetDeviceIdentification() ?? throw new ArgumentException("The stub is no device.", nameof(cpuStub)));
        }

        public bool IsDeviceCompatibleToLicense(IDeviceIdentification cpuIdent) => LicensePermissions.IsDeviceCompatibleToLicense(cpuIdent.Id);

        public bool IsDeviceUnsupported(IMetaObjectStub deviceStub) => LicensePermissions.IsDeviceUnsupported(deviceStub?.GetDeviceIdentification()?.Id);
    }
}
