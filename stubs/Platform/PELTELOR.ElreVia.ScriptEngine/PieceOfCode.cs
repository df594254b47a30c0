// Stand-in for the host platform: code a script hands to the primary thread.
namespace PELTELOR.ElreVia.ScriptEngine
{
    public delegate void PieceOfCode();
}
