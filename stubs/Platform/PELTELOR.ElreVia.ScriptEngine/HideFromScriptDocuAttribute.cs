// Stand-in for the host platform: leaves a member out of the scripting API description.
using System;

namespace PELTELOR.ElreVia.ScriptEngine
{
    [AttributeUsage(AttributeTargets.All, Inherited = true)]
    public sealed class HideFromScriptDocuAttribute : Attribute
    {
    }
}
