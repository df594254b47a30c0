/*
 * Declares the lookups around one reference object: the reference itself, the PLC device and the
 * application above it, and the children of that application. Children can be selected by a
 * predicate or by object type, or taken all together. Named lookups for tasks, global variable
 * lists, DUTs and POUs are declared in Get and Exists pairs that take the same name. The project's
 * devices can be listed alone, together with connectors, or restricted to the PLCs.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Objects
{
    /// <summary>
    /// Finds the objects of the project around one reference object.
    /// </summary>
    public interface IFinder
    {
        /// <summary>
        /// Nullable, unlike PlcDeviceRef and ApplicationRef, which are plain values.
        /// </summary>
        CodeObject.ObjectRef? ReferenceRef { get; }
        int ProjectHandle { get; }
        bool HasProject { get; }
        bool IsEmpty { get; }
        IMetaObjectStub ReferenceStub { get; }
        IDeviceIdentification PlcDeviceIdentification { get; }
        IMetaObjectStub PlcDeviceStub { get; }
        IMetaObjectStub ApplicationStub { get; }
        IMetaObjectStub GetApplicationChild(Func<IMetaObjectStub, bool> match);
        IMetaObjectStub GetApplicationChild<TObject>();
        IEnumerable<IMetaObjectStub> GetApplicationChildren(Func<IMetaObjectStub, bool> match);
        IEnumerable<IMetaObjectStub> GetApplicationChildren<TObject>();
        IEnumerable<IMetaObjectStub> GetApplicationChildren();
        IMetaObjectStub GetLibMan();
        IMetaObjectStub GetTaskConfig();
        IMetaObjectStub GetTask(string taskName);
        bool ExistsTask(string taskName);
        IMetaObjectStub GetGvl(string gvlName);
        bool ExistsGvl(string gvlName);
        IMetaObjectStub GetDut(string dutName);
        bool ExistsDut(string dutName);
        IMetaObjectStub GetPou(string pouName);
        bool ExistsPou(string pouName);
        IEnumerable<IMetaObjectStub> GetAllDevices();
        IEnumerable<IMetaObjectStub> GetAllDevicesAndConnectors();
        IEnumerable<IMetaObjectStub> GetAllPlcsDevices();
        IEnumerable<IMetaObjectStub> GetPlcObjects();

        CodeObject.ObjectRef PlcDeviceRef { get; }

        CodeObject.ObjectRef ApplicationRef { get; }
    }
}
