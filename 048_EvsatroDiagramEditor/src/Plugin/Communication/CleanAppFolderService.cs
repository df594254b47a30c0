/*
 * Sends one command, with no payload, to the device's application service group and ignores any
 * reply, so Execute always returns null.
 */
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Plugin.Communication
{
    public class CleanAppFolderService : ICustomService
    {
        private const int RequestCommand = 1;

        public object Execute(IOnlineDevice10 device)
        {
            ICustomServiceWriter customServiceWriter = device.CreateCustomService(CommunicationServices.ApplicationServiceGroup, RequestCommand, 0);
            device.ExecuteService(customServiceWriter);
            return null;
        }
    }
}
