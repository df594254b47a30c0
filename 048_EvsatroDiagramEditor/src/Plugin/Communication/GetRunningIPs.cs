/*
 * Requests the running IP addresses from the network service group and parses the reply: a
 * channel-count byte, a second header byte, then one four-byte address per channel, returned as an
 * array.
 */
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Plugin.Communication
{
    using System.Collections.Generic;
    using System.Net;
    using Evsatro.DiagramEditor.Plugin.Communication.ResumeNetwork;

    public class GetRunningIPs : ICustomService
    {
        #region Constants
        /// <summary>
        /// Two header bytes: the channel count and the byte read into active.
        /// </summary>
        private const int MinimumFrameSize = sizeof(byte) + sizeof(byte);
        private const int RunningIpRequestCommand = 5;
        #endregion

        #region ICustomService Implementation

        public object Execute(IOnlineDevice10 device)
        {
            var customServiceWriter = device.CreateCustomService(CommunicationServices.ServiceGroupNetwork, RunningIpRequestCommand, 0);
            var customServiceReader = device.ExecuteService(customServiceWriter);
            var content = new Content(customServiceReader.GetContent());

            // Only the header length is checked, and replies under two bytes give null; a count of
            // 2 needs 2 + 2 × 4 = 10 bytes, and a shorter reply makes BitConverter throw during
            // the address reads.
            if (content.Count >= MinimumFrameSize)
            {
                var channels = content.NextByte;
                // ReSharper disable once RedundantAssignment
                var active = content.NextByte;
                var toReturn = new List<IPAddress>();

                for (int i = 0; i < channels; i++)
                {
                    toReturn.Add(NetworkChannel.ParseIpAddress(content));
                }

                return toReturn.ToArray();
            }

            return null;
        }

        #endregion
    }
}
