// Stand-in for the host platform: the hooks an OEM customization puts around the script executor.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PELTELOR.ElreVia.ScriptEngine.OEMCustomization
{
    public interface IScriptEngineOEMCustomization
    {
        void OnBeforeExecuting(IScriptExecutor4 executor, ScriptExecutionEventArgs args);

        void OnAfterExecuting(IScriptExecutor4 executor, ScriptExecutionEventArgs args);

        void OnBeforeExecuted(IScriptExecutor4 executor, ScriptExecutionEventArgs args);

        void OnAfterExecuted(IScriptExecutor4 executor, ScriptExecutionEventArgs args);

        void OnBeforeCompiling(IScriptExecutor4 executor, ScriptCompilationEventArgs args);

        void OnAfterCompiling(IScriptExecutor4 executor, ScriptCompilationEventArgs args);

        void OnBeforeCompiled(IScriptExecutor4 executor, ScriptCompilationEventArgs args);

        void OnAfterCompiled(IScriptExecutor4 executor, ScriptCompilationEventArgs args);

        IEnumerable<IScriptDriver> CustomizeLoadDrivers(IScriptExecutor4 executor, IEnumerable<IScriptDriver> drivers, DriverFilter filter);

        void CustomizeCheckAssemblyAccess(IScriptExecutor4 executor, Assembly assembly, Action<Assembly> defaultCheck, Func<string, object[], Exception> createImportError, string stAccessDeniedFormat);

        void CustomizeProvideObjectForScript(IScriptExecutor4 executor, string name, ref object value, ref bool handled);
    }
}
