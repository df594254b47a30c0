/*
 * Maps each direction of a connection to one array channel and advances the caller's channel
 * counters. T -> O data becomes a read channel and O -> T data a write channel. A direction with
 * size 0 gets no channel and leaves its counter unchanged, which also keeps ArrayOf from being
 * called with 0.
 */
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;

namespace _3S.ElreVia.DeviceEditorCIP.Mapping
{
    /// <summary>
    /// Maps each direction of a connection to one channel: an array of ArrayBaseType with one
    /// element per byte of the data.
    /// </summary>
    public class ArrayMappingCreator : BaseMappingCreator
    {
        public string ArrayBaseType { get; set; } = "BYTE";

        public override void CreateMapping(IConnector connector, EthernetIPConnection connection, ref long lLastInputChannel, ref long lLastOutputChannel)
        {
            if (connection.uiTOSize > 0)
            {
                // The channel name uses the counter's low 16 bits plus one, for example counter
                // 0x20003 gives Input4.
                AddChannelMappingParameter(connector, lLastInputChannel, ArrayOf(connection.uiTOSize), ArrayOf(connection.uiTOSize), "Input" + ((uint)(lLastInputChannel & 0xFFFF) + 1),
                    ChannelType.ChannelRead, AccessRight.arReadWrite, connection.usConnectionNumber);
                lLastInputChannel++;
            }
            if (connection.uiOTSize > 0)
            {
                AddChannelMappingParameter(connector, lLastOutputChannel, ArrayOf(connection.uiOTSize), ArrayOf(connection.uiOTSize), "Output" + ((uint)(lLastOutputChannel & 0xFFFF) + 1),
                    ChannelType.ChannelWrite, AccessRight.arReadWrite, connection.usConnectionNumber);
                lLastOutputChannel++;
            }
        }

        private string ArrayOf(uint uiSize)
        {
            // One element per byte whatever the base type, for example size 4 gives ARRAY [0..3]
            // OF BYTE.
            return "ARRAY [0.." + (uiSize - 1) + "] OF " + ArrayBaseType;
        }
    }
}
