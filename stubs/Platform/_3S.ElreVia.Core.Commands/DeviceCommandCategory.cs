// Stand-in for the host platform: the host's device menu, the command category the product's
// device commands name.
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Commands
{
    [TypeGuid("{3b0d1a57-8c4e-4f2a-a6d9-5e7c1b2f9d60}")]
    public class DeviceCommandCategory : ICommandCategory
    {
        public string Text => "Device";

        public string Description => "Commands on the devices of the project";
    }
}
