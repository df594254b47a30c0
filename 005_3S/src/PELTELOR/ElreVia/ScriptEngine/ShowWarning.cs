using IronPython.Runtime;
using IronPython.Runtime.Types;

namespace PELTELOR.ElreVia.ScriptEngine
{
    /// <summary>The signature of Python's warnings.showwarning, which the executor replaces.</summary>
    internal delegate void ShowWarning(CodeContext context, object message, PythonType category, string filename, int lineno, object file = null, string line = null);
}
