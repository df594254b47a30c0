// Stand-in for the host platform: the scripting API of a PLC device's driver settings.
using System;
using _3S.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.ScriptEngine.BasicFunctionality
{
    public enum AlwaysUpdateVariablesMode
    {
        off,
        cycle_on_task_level,
        cycle_on_bus_level
    }

    public interface IScriptDriverInfo
    {
        bool can_set_io_application { get; }

        Guid io_application { get; set; }

        void set_io_application(IExtendedObject<IScriptObject> application);

        bool update_ios_while_in_stop { get; set; }

        StopResetBehaviour behaviour_for_outputs_on_stop { get; set; }

        string user_program_for_stop_reset_behaviour { get; set; }

        AlwaysUpdateVariablesMode always_update_variables { get; set; }

        string bus_cycle_task_by_name { get; }

        Guid bus_cycle_task_by_guid { get; }

        void set_bus_cycle_task(string name);

        void set_bus_cycle_task(Guid object_guid);

        void set_bus_cycle_task(IExtendedObject<IScriptObject> task);

        bool generate_force_variables { get; set; }

        bool enable_diagnosis { get; set; }

        bool show_io_warnings_as_errors { get; set; }
    }
}
