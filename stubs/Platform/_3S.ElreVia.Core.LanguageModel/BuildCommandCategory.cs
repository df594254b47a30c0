// Stand-in for the host platform: the menu category of the build commands.
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.LanguageModel
{
    [TypeGuid("{4ae9d01e-405b-477d-bca8-3a189b6c072a}")]
    public class BuildCommandCategory : ICommandCategory
    {
        public string Text => "Build";

        public string Description => "Build the application";
    }
}
