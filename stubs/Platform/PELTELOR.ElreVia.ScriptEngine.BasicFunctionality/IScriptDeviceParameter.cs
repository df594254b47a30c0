// Stand-in for the host platform: the scripting API of a device's parameters and parameter sets.
using System;
using System.Collections.Generic;
using _3S.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.ScriptEngine.BasicFunctionality
{
    public interface IScriptDeviceParameter : IScriptDataElement
    {
        long id { get; }

        string name { get; }

        AccessRight offline_access_rights { get; }

        AccessRight online_access_rights { get; }

        bool downloaded_with_ioconfig { get; }

        ChannelType channel_type { get; }

        DiagType diagnostic_type { get; }

        string type_string { get; }

        string section { get; }

        string iec_type { get; }

        string param_type { get; }

        IExtendedObject<IScriptObject> get_device_object();
    }

    public interface IScriptDeviceParameterSet : IEnumerable<IScriptDeviceParameter>
    {
        IScriptDeviceParameter this[long id] { get; }

        int Count { get; }

        IExtendedObject<IScriptObject> get_device_object();
    }
}
