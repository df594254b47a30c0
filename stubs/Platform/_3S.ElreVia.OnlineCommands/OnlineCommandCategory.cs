// Stand-in for the host platform: the host's online menu, the command category the product's
// online commands name.
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.OnlineCommands
{
    [TypeGuid("{8DDBE3C7-2966-4ba9-A27B-7DB46265241D}")]
    public class OnlineCommandCategory : ICommandCategory
    {
        public string Text => "Online";

        public string Description => "Commands on the device the application runs on";
    }
}
