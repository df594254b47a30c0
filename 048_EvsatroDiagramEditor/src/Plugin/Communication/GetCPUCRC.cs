namespace Evsatro.DiagramEditor.Plugin.Communication
{
    using _3S.ElreVia.Core.Device;
    using System;
    using System.Globalization;

    /// <summary>
    /// Class containing the services to get CPU CRC.
    /// </summary>
    public class GetCPUCRC : ICustomService
    {
        private const int CRCRequestCommand = 1;

        /// <summary>
        /// Object id of the CRC service on the controller; it must match the firmware.
        /// </summary>
        private const long CpuCrcServiceObjectId = 270925831L;

        /// <summary>
        /// Executes the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>result of the command.</returns>
        public object Execute(_3S.ElreVia.Core.Online.IOnlineDevice10 device)
        {
            long objectId = CpuCrcServiceObjectId;

            _3S.ElreVia.Core.Online.ICustomServiceWriter customService = ((_3S.ElreVia.Core.Online.IOnlineDevice)device).CreateCustomService(objectId, CRCRequestCommand, 0);
            var serviceResult = ((_3S.ElreVia.Core.Online.IOnlineDevice)device).ExecuteService(customService);
            ResumeNetwork.Content result = new ResumeNetwork.Content(serviceResult.GetContent());

            // Get response bytes and reverse array to convert between big endian and little endian.
            byte[] responseBytes = result.Bytes;
            // Reversing the array changes the offsets, yet result.Index is still applied to the
            // reversed array. At least four bytes must follow that index, or ToUInt32 throws.
            Array.Reverse(responseBytes);

            if (responseBytes.Length != 0)
            {
                return BitConverter.ToUInt32(responseBytes, result.Index).ToString(CultureInfo.InvariantCulture);
            }

            // An empty response is returned as the text "0", just like a CRC of zero.
            return "0";
        }
    }
}
