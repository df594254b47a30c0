/*
 * An empty component class, tagged with a type GUID and a system interface name.
 */
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.Plugin.ViewReflections
{
  [TypeGuid("{287042bd-25ab-4dcc-970b-2bdd33a3d164}")]
  [SystemInterface("ViewReflections")]
  public class ViewReflections
  {
    public ViewReflections()
    {
    }
  }
}
