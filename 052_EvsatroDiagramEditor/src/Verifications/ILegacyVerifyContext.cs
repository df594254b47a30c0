/*
 * Exposes a read-only view of the project under verification: its handle, structure, application
 * stub, editors and PLC devices. The plain and Nexto PLC kinds each have a Has flag, an
 * identification, an ObjectRef and a stub getter. The Nexto CPU has only a ref and a stub getter,
 * with no Has flag or identification. GetPlcDevices and GetPlcDevicesAsStub enumerate the PLC
 * devices as objects or as stubs.
 */
namespace Evsatro.DiagramEditor.Verifications
{
    using System.Collections.Generic;
    using global::CdsObjectsHelper.Editors;
    using CodeObject;
    using global::_3S.ElreVia.Core.Device;
    using global::_3S.ElreVia.Core.Objects;
    using global::_3S.ElreVia.DeviceObject;

    public interface ILegacyVerifyContext
    {
        int ProjectHandle { get; }
        IProjectStructure ProjectStructure { get; }
        IDeviceIdentification PlcIdentification { get; }
        IDeviceIdentification NextoPlcIdentification { get; }
        IMetaObjectStub ApplicationStub { get; }

        bool HasPlcDevice { get; }
        bool HasNextoPlcDevice { get; }
        ObjectRef PlcDeviceRef { get; }
        ObjectRef NextoPlcDeviceRef { get; }
        ObjectRef NextoCpuDeviceRef { get; }

        IGroupEditors Editors { get; }
        IMetaObjectStub GetPlcDeviceStub();
        IMetaObjectStub GetNextoPlcDeviceStub();
        IMetaObjectStub GetNextoCpuDeviceStub();
        IEnumerable<IMetaObjectStub> GetPlcDevicesAsStub();
        IEnumerable<IDeviceObject> GetPlcDevices();
    }
}
