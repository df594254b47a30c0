// Stand-in for the host platform: creates the progress callback of one script run.
using _3S.ElreVia.Utilities;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public delegate IProgressCallback ProgressCallbackFactory();
}
