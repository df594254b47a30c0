// Stand-in for the host platform: chooses the script drivers an executor loads.
namespace PELTELOR.ElreVia.ScriptEngine
{
    public delegate bool DriverFilter(IScriptDriver driver);
}
