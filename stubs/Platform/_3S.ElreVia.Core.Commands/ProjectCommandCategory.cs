// Stand-in for the host platform: the host's Project menu, the command category the product's
// project commands name.
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Commands
{
    [TypeGuid("{7c2e4a19-5b3d-4e8f-a160-2d9b8c7e5f31}")]
    public class ProjectCommandCategory : ICommandCategory
    {
        public string Text => "Project";

        public string Description => "Commands on the project";
    }
}
