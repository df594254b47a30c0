/*
 * Requests the device's IP address from the network service group and returns the reply bytes as a
 * string.
 */
using System.Text;
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Plugin.Communication
{
    public class GetIPService : ICustomService
    {
        #region Constants
        private const int IPRequestCommand = 1;
        #endregion

        #region ICustomService Implementation

        public object Execute(IOnlineDevice10 device)
        {
            var stringBuilder = new StringBuilder();
            var customServiceWriter = device.CreateCustomService(CommunicationServices.ServiceGroupNetwork, IPRequestCommand, 0);
            customServiceWriter.Write(string.Empty, Encoding.UTF8);
            var customServiceReader = device.ExecuteService(customServiceWriter);
            foreach (var x in customServiceReader.GetContent())
            {
                // Each byte becomes the char with the same code, so 0x31 gives '1'; multi-byte
                // UTF-8 sequences in the reply are not decoded.
                stringBuilder.Append((char)x);
            }
            return stringBuilder.ToString();
        }

        #endregion
    }
}
