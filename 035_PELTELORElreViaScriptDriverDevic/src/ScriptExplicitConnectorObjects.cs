/*
 * Wraps an explicit connector for scripts. Reads go through the base class's GetReadable and
 * writes through its PerformWithWriteableCopy. Through IParameterSetContainer, the connector's
 * host parameter set is passed to ScriptMappableDeviceParameterSet, so edits to it run inside a
 * writeable copy of the connector. The class also exposes the parent device and delegates CSV
 * import and export of I/O mappings, both keyed by this object's handle and GUID.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using DeviceObject = _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;
using _3S.ElreVia.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    class ScriptExplicitConnectorObjects : ScriptCommonBaseGeneric<_3S.ElreVia.DeviceObject.IExplicitConnector>, IScriptExplicitConnectorObject2, IParameterSetContainer
    {
        public ScriptExplicitConnectorObjects(IScriptObject baseObject)
            : base(baseObject)
        {
        }

        public bool is_explicit_connector { get { return true; } }

        /// <summary>
        /// The index is passed straight through. The interfaces insertable at that position come
        /// back as a read-only list.
        /// </summary>
        public IList<string> allowed_interfaces_at(int index)
        {
            return GetReadable().GetPossibleInterfacesForInsert(index).ToReadonlyList();
        }

        public int module_type { get { return GetReadable().ModuleType; } }
        public string @interface { get { return GetReadable().Interface; } }
        public string interface_name { get { return GetReadable().VisibleInterfaceName; } }
        public int connector_id { get { return GetReadable().ConnectorId; } }
        public int host_path { get { return GetReadable().HostPath; } }
        public ConnectorRole connector_role { get { return GetReadable().ConnectorRole; } }
        public Boolean is_explicit { get { return GetReadable().IsExplicit; } }
        /// <summary>
        /// A new wrapper bound to this container is created on each access.
        /// </summary>
        public IScriptDeviceParameterSet host_parameters { get { return new ScriptMappableDeviceParameterSet(this); } }

        public _3S.ElreVia.DeviceObject.IParameterSet ParameterSet
        {
            get { return GetReadable().HostParameterSet; }
        }

        /// <summary>
        /// Hands the host parameter set of the connector copy to the caller's action, so parameter
        /// edits are saved along with the connector.
        /// </summary>
        void IParameterSetContainer.PerformWithWriteableCopy(Action<_3S.ElreVia.DeviceObject.IParameterSet> action)
        {
            PerformWithWriteableCopy(connector => { action(connector.HostParameterSet); });
        }

        /// <summary>
        /// Returns null for a connector with no parent object. Otherwise it builds a script object
        /// for the parent GUID within the same project.
        /// </summary>
        public IExtendedObject<IScriptObject> get_device_object()
        {
            var project = BaseObject.project;

            var meta = APEnvironment.ObjectMgr.GetMetaObjectStub(BaseObject.handle, BaseObject.guid);
            if (meta.ParentObjectGuid == Guid.Empty)
                return null;

            return APEnvironment.ScriptDriverProjects.CreateScriptObject(project, meta.ParentObjectGuid);
        }

        /// <summary>
        /// Returns a tuple built by the script engine. The tuple is empty when the connector is not
        /// IConnector7 or its list is null.
        /// </summary>
        public IList<object> additional_interfaces
        {
            get
            {
                if (GetReadable() is IConnector7)
                {
                    var additionalInterfaces = (GetReadable() as IConnector7).AdditionalInterfaces;
                    if (additionalInterfaces != null)
                        return APEnvironment.ScriptEngine.CreatePythonTuple(additionalInterfaces.ToArray());
                }
                return APEnvironment.ScriptEngine.CreatePythonTuple();
            }
        }

        /// <summary>
        /// A connector reports no device identification of its own.
        /// </summary>
        protected override IDeviceIdentification GetInternalDeviceId()
        {
            return null;
        }

        public void export_io_mappings_as_csv(string file_path)
        {
            Common.ExportCsv(file_path, BaseObject.handle, BaseObject.guid);
        }

        public void import_io_mappings_from_csv(string file_path)
        {
            Common.ImportCsv(file_path, BaseObject.handle, BaseObject.guid);
        }
    }
}
