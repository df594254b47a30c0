// Stand-in for the host platform: the project tree's nodes as scripts see them: a project, or an object in it.
using System;

namespace PELTELOR.ElreVia.ScriptEngine.BasicFunctionality
{
    public interface IScriptTreeObject
    {
        bool is_root { get; }

        int handle { get; }

        Guid guid { get; }
    }

    public interface IScriptProject : IScriptTreeObject
    {
    }

    public interface IScriptObject : IScriptTreeObject
    {
        IScriptProject project { get; }

        string name { get; }
    }
}
