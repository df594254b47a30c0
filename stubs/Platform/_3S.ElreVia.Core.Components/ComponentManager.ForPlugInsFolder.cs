// Stand-in for the host platform: a component manager over the plug-ins of a given folder, for a
// process whose base directory is not the program's folder (a test runner's, for one).
using System.IO;

namespace _3S.ElreVia.Core.Components
{
    public partial class ComponentManager
    {
        public ComponentManager(string plugInsFolder)
        {
            PlugInsFolder = plugInsFolder;
            RootFolder = Path.GetFullPath(Path.Combine(PlugInsFolder, ".."));
            CommonFolder = PlugInsFolder;
            PlugInCache = new PlugInCache(PlugInsFolder);
            InstanceFactory = new InstanceFactory(this);
            Singleton = this;
        }
    }
}
