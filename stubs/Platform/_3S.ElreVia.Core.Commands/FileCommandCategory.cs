// Stand-in for the host platform: the host's File menu, the category of its project file commands.
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Commands
{
    [TypeGuid("{2b7e91d4-6c3a-4f58-9e0d-81a5c4f6b237}")]
    public class FileCommandCategory : ICommandCategory
    {
        public string Text => "File";

        public string Description => "Commands on project files";
    }
}
