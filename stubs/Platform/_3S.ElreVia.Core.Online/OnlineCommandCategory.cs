// Stand-in for the host platform: the menu category of the online commands.
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Online
{
    [TypeGuid("{8DDBE3C7-2966-4ba9-A27B-7DB46265241D}")]
    public class OnlineCommandCategory : ICommandCategory
    {
        public string Text => "Online";

        public string Description => "Work with the applications on the devices";
    }
}
