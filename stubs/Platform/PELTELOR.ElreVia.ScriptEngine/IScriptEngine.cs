// Stand-in for the host platform: the script engine contract that parts reach the engine through.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using _3S.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IScriptEngine
    {
        Thread PrimaryThread { get; }

        bool TracingEnabledByDefault { get; }

        IScriptExecutor CreateScriptExecutor(IScriptExecutorCreationArguments<IScriptExecutor4> arguments);

        void Execute(string stFileOrSource);

        Encoding GuessEncodingMarkers(string stSource);

        IList<object> CreatePythonTuple(params object[] items);
    }

    public interface IScriptEngine4 : IScriptEngine
    {
        void DumpScriptingApi(TextWriter writer, Action<Severity, string> messageSink, DriverFilter allowedDrivers, Predicate<object> allowedObjects, IEnumerable<KeyValuePair<string, object>> additionalEntryPoints, IEnumerable<Assembly> additionalAssemblies, IScriptExecutor4 speciallyPreparedExecutor);
    }
}
