// Stand-in for the host platform: the host's "?" menu, the category of its help and About commands.
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Commands
{
    [TypeGuid("{7acdd5db-aca4-49b6-be10-b544ee7203fb}")]
    public class HelpCommandCategory : ICommandCategory
    {
        public string Text => "?";

        public string Description => "Help and information about the program";
    }
}
