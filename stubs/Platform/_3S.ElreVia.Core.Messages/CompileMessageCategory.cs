// Stand-in for the host platform: the message category of compile messages, the one category the
// host holds as a system instance.
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Messages
{
    [TypeGuid("{54ad32db-13d9-40e8-8abc-0bffd4a10442}")]
    [SystemInterface("_3S.ElreVia.Core.Messages.IMessageCategory")]
    public class CompileMessageCategory : IMessageCategory
    {
        public string Text => "Compile";
    }
}
