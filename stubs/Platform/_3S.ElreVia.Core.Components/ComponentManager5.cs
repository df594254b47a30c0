// Stand-in for the host platform: the component manager version the start creates.
namespace _3S.ElreVia.Core.Components
{
    public class ComponentManager5 : ComponentManager
    {
        public ComponentManager5()
        {
        }

        /// <summary>Over the plug-ins of a given folder (see the base's constructor of that form).</summary>
        public ComponentManager5(string plugInsFolder)
            : base(plugInsFolder)
        {
        }
    }
}
