// Stand-in for the host platform: the engine with the OEM customization, the message service,
// the open projects and the frame.
using _3S.ElreVia.Core.Views;

namespace _3S.ElreVia.Core
{
    public interface IEngine3 : IEngine
    {
        IOEMCustomization OEMCustomization { get; }

        IMessageService MessageService { get; }


        IFrame Frame { get; }
    }
}
