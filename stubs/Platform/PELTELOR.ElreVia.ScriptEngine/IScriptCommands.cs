// Stand-in for the host platform: the host commands as scripts see them.
using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IScriptCommand
    {
        string name { get; }

        string description { get; }

        string[] tokens { get; }

        Guid guid { get; }

        void execute(params string[] stBatchArguments);
    }

    public interface IScriptCommands : IEnumerable<IScriptCommand>
    {
        IScriptCommand this[params string[] tokens] { get; }

        IScriptCommand this[Guid guid] { get; }
    }
}
