// Stand-in for the host platform: the message boxes a script shows through `system.ui`.
namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IScriptUI
    {
        void info(string message);

        void warning(string message);

        void error(string message);
    }
}
