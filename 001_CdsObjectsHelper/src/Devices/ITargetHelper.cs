using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Devices
{
    /// <summary>
    /// Reads and sets the diagnosis flag of the PLC device that owns an object.
    /// </summary>
    public interface ITargetHelper
    {
        bool GetEnableDiagnosisForDevices(IMetaObjectStub referenceStub);
        void SetEnableDiagnosisForDevices(IMetaObjectStub referenceStub, bool enable);
    }
}
