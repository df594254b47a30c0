/*
 * Empty component registered with the component system under a fixed type GUID and
 * system-interface name.
 */
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.ViewReflections
{
    [TypeGuid("{287042bd-25ab-4dcc-970b-2bdd33a3d164}")]
    [SystemInterfaceAttribute("ViewReflections")]
    public class ViewReflections
    {
        public ViewReflections()
        {
        }
    }
}
