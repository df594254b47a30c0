/*
 * Registers a system-interface type that only inherits BaseMappingVariableUpdate's behaviour.
 */
using _3S.ElreVia.Core.Components;
using CodeBase.Mappings;

namespace Modbus.Server
{
    [TypeGuid("{4f68a985-7ab5-4682-8a50-983eb899aa25}")]
    [SystemInterface("Modbus.Server.MappingVariableUpdate")]
    public class MappingVariableUpdate : BaseMappingVariableUpdate
    {
    }
}
