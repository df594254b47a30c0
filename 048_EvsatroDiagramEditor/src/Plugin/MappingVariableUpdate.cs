using CodeBase.Mappings;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Create a FB_SafetyMappingInit with all the variables from the safety project
    /// and add a call with the corresponding instance in Init method of the main.
    /// And modify the FB_SafetyMappingInit variables when create, delete or rename a variable
    /// from a global safety variable list.
    /// </summary>
    [TypeGuid("{c0975340-6f5a-11e4-9803-0800200c9a66}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.MappingVariableUpdate")]
    public class MappingVariableUpdate : BaseMappingVariableUpdate
    {
    }
}
