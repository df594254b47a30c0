// Stand-in for the host platform: a script driver, loaded into each executor that loads drivers.
namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IScriptDriver
    {
        void OnDriverLoad(IScriptExecutor executor);
    }
}
