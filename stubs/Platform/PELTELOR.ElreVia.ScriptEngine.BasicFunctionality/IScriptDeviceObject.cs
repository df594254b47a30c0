// Stand-in for the host platform: the scripting API of device objects, explicit connectors, and the
// project extension that adds devices.
using System.Collections.Generic;
using _3S.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.ScriptEngine.BasicFunctionality
{
    public interface IDeviceId
    {
        int type { get; }

        string id { get; }

        string version { get; }
    }

    public interface IScriptDeviceObject
    {
        IDeviceId device_id { get; }

        IScriptDriverInfo driver_info { get; }

        IScriptDeviceParameterSet device_parameters { get; }
    }

    public interface IScriptExplicitConnectorObject
    {
        bool is_explicit_connector { get; }

        IList<string> allowed_interfaces_at(int index);

        int module_type { get; }

        string @interface { get; }

        string interface_name { get; }

        int connector_id { get; }

        int host_path { get; }

        ConnectorRole connector_role { get; }

        bool is_explicit { get; }

        IScriptDeviceParameterSet host_parameters { get; }

        IExtendedObject<IScriptObject> get_device_object();
    }

    public interface IScriptExplicitConnectorObject2 : IScriptExplicitConnectorObject
    {
        IList<object> additional_interfaces { get; }

        void export_io_mappings_as_csv(string file_path);

        void import_io_mappings_from_csv(string file_path);
    }

    public interface IScriptProjectDeviceExtension
    {
        void add(string stName, IDeviceId id, string stModuleId);

        void add(string stName, int iType, string stId, string stVersion, string stModuleId);
    }
}
