/*
 * Writes a 64-bit value to the device's network service group under the set-hash command, discards
 * the reply and returns null.
 */
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Plugin.Communication
{
    public class SetDownloadHashService : ICustomService
    {
        private const int SetHashCommand = 2;
        private long _hash;

        public SetDownloadHashService(long hash)
        {
            _hash = hash;
        }

        public object Execute(IOnlineDevice10 device)
        {
            ICustomServiceWriter customServiceWriter = device.CreateCustomService(CommunicationServices.ServiceGroupNetwork, SetHashCommand, 0);
            customServiceWriter.Write(_hash);
                
            // The loop walks the reply content without using any byte, so the reply is fetched and
            // read but has no effect on the result.
            foreach (var _ in device.ExecuteService(customServiceWriter).GetContent())
            {
            }

            return null;
        }
    }
}
