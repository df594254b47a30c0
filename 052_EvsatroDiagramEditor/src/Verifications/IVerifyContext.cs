using System.Collections.Generic;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Editors;
using CodeObject;

namespace Evsatro.DiagramEditor.Verifications
{
    /// <summary>
    /// Provides read-only access to project information for verification rules.
    /// </summary>
    public interface IVerifyContext
    {
        /// <summary>
        /// Handle of the opened project.
        /// </summary>
        int ProjectHandle { get; }

        /// <summary>
        /// Project structure.
        /// </summary>
        IProjectStructure ProjectStructure { get; }

        /// <summary>
        /// Identification of the standard PLC device.
        /// </summary>
        IDeviceIdentification PlcIdentification { get; }
        /// <summary>
        /// Identification of the Nexto PLC device, kept apart from the standard PLC identification.
        /// </summary>
        IDeviceIdentification NextoPlcIdentification { get; }

        /// <summary>
        /// Meta object stub representing the project application.
        /// </summary>
        IMetaObjectStub ApplicationStub { get; }

        /// <summary>
        /// The context's standard Plc device exists in the project.
        /// </summary>
        bool HasPlcDevice { get; }

        /// <summary>
        /// The context's Nexto Plc device exists in the project.
        /// </summary>
        bool HasNextoPlcDevice { get; }

        /// <summary>
        /// Reference to the standard PLC device.
        /// </summary>
        ObjectRef PlcDeviceRef { get; }

        /// <summary>
        /// Reference to the Nexto PLC device.
        /// </summary>
        ObjectRef NextoPlcDeviceRef { get; }

        /// <summary>
        /// Reference to the Nexto CPU device.
        /// </summary>
        ObjectRef NextoCpuDeviceRef { get; }

        /// <summary>
        /// Editors used throughout the project.
        /// </summary>
        IGroupEditors Editors { get; }

        /// <summary>
        /// Stub counterparts of the device references; check HasPlcDevice or HasNextoPlcDevice
        /// first, since the matching device may be absent from the project.
        /// </summary>
        IMetaObjectStub GetPlcDeviceStub();
        IMetaObjectStub GetNextoPlcDeviceStub();
        IMetaObjectStub GetNextoCpuDeviceStub();
        /// <summary>
        /// Returns every PLC device, unlike the single-device getters above, so rules can check
        /// projects with more than one controller.
        /// </summary>
        IEnumerable<IMetaObjectStub> GetPlcDevicesAsStub();
        IEnumerable<IDeviceObject> GetPlcDevices();
    }
}
