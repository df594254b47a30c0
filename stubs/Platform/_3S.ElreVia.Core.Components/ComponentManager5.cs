// Stand-in for the host platform: the component manager version the start creates.
namespace _3S.ElreVia.Core.Components
{
    public class ComponentManager5 : ComponentManager
    {
    }
}
