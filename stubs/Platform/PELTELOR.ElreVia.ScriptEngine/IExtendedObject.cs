// Stand-in for the host platform: a script object together with the extensions drivers add to it.
namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IExtendedObject<out T>
    {
        T BaseObject { get; }
    }
}
