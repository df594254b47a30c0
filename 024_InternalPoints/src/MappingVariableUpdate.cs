/*
 * Registers a mapping-variable update component under a fixed type GUID and interface name,
 * inheriting all behavior from BaseMappingVariableUpdate.
 */
using CodeBase.Mappings;
using InternalPoints.Bindings;
using InternalPoints.Bindings.Matches;
using _3S.ElreVia;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

namespace InternalPoints
{
    [TypeGuid("{b35a422b-9a2b-4329-b79a-b38d89f02ffe}")]
    [SystemInterface("InternalPoints.MappingVariableUpdate")]
    public class MappingVariableUpdate : BaseMappingVariableUpdate
    {
    }
}
