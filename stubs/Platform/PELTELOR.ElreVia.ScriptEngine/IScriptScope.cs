// Stand-in for the host platform: the scope a script executor runs its scripts in.
namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IScriptScope
    {
    }
}
