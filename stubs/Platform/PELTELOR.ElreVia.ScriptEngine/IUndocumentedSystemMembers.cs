// Stand-in for the host platform: the `system` object's members that the API description leaves out.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IUndocumentedSystemMembers
    {
        void dump_scripting_api(string output_file, DriverFilter allowed_drivers = null, Predicate<object> allowed_objects = null, IEnumerable<KeyValuePair<string, object>> additional_entry_points = null, IEnumerable<Assembly> additional_assemblies = null, IScriptExecutor4 specially_prepared_executor = null);

        string dump_scripting_api(DriverFilter allowed_drivers = null, Predicate<object> allowed_objects = null, IEnumerable<KeyValuePair<string, object>> additional_entry_points = null, IEnumerable<Assembly> additional_assemblies = null, IScriptExecutor4 specially_prepared_executor = null);
    }
}
