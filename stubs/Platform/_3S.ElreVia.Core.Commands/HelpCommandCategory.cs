// Stand-in for the host platform: the host's "?" menu, the category of its help and About commands. Its GUID is the one the product names for the help menu (CodesysGuids.HelpMenuCategory).
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Commands
{
    [TypeGuid("{ab91ad5b-a221-457b-b0a7-04dec62342cb}")]
    public class HelpCommandCategory : ICommandCategory
    {
        public string Text => "?";

        public string Description => "Help and information about the program";
    }
}
