/*
 * A system-interface component that adds nothing of its own; all behaviour comes from
 * BaseMappingVariableUpdate.
 */
using CodeBase.Mappings;
using _3S.ElreVia.Core.Components;

namespace Modbus.Client
{
  [TypeGuid("{996de01b-5b18-4e98-9a01-8aac0e1550b4}")]
  [SystemInterface("Modbus.Client.MappingVariableUpdate")]
  public class MappingVariableUpdate : BaseMappingVariableUpdate
  {
    public MappingVariableUpdate() : base()
    {      
    }
  }
}
