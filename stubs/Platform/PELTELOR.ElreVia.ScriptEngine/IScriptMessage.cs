// Stand-in for the host platform: a message of the message list as scripts see it.
using _3S.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IScriptMessage
    {
        string text { get; }

        Severity severity { get; }
    }
}
