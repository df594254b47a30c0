// Stand-in for the host platform: the object factories as scripts see them.
using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IScriptObjectFactory
    {
        Guid guid { get; }

        Guid object_type { get; }

        Guid object_namespace { get; }

        string name { get; }

        string description { get; }
    }

    public interface IScriptObjectFactories : IEnumerable<IScriptObjectFactory>
    {
        IScriptObjectFactory this[Guid factory_guid] { get; }

        IEnumerable<IScriptObjectFactory> search_factories_for(Guid typeguid);
    }
}
