/*
 * Turns an EtherNet/IP connection's T->O size into input channels and its O->T size into output
 * channels, added as mapping parameters on a connector. Channels are numbered from the caller's
 * last input and output counters, which are advanced through ref. Inputs are packed into WORD
 * channels with a trailing BYTE for an odd count, unless the mapping type is not BYTE or the
 * device options allow only byte channels. Outputs get one BYTE channel per byte.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;

namespace _3S.ElreVia.DeviceEditorCIP.Mapping
{
    /// <summary>
    /// Class to create a signle type (byte) mapping for the provided connection.
    /// </summary>
    public class SingleTypeMappingCreator : BaseMappingCreator
    {
        /// <summary>
        /// Data type used for the channel mapping.
        /// </summary>
        private ChannelMappingType _cmt = ChannelMappingType.BYTE;

        /// <summary>
        /// Creates a byte mapping for the input and output connection.
        /// </summary>
        /// <param name="connector">Ethernet/IP connector</param>
        public override void CreateMapping(IConnector connector, EthernetIPConnection connection, ref long lLastInputChannel, ref long lLastOutputChannel)
        {
            string stComment = "";
            string stDataType = "";
            string stDataTypeInternal = "";
            // Read the generic device options from the package files
            GenericDeviceOptions deviceOptions = new GenericDeviceOptions();
            // The only option used here is _bOnlyByteChannels, which forces BYTE channels for
            // inputs.
            deviceOptions.ReadGenericeDeviceOptions(connector);

            // Stays false in this method, so the output loop always takes its BYTE branch.
            bool bOT4Byte = false;

            //  Input connection
            for (int j = 0; j < connection.uiTOSize;)
            {
                // Channel names count from 1 on the low 16 bits of the counter, so a counter of
                // 0x10005 gives 'Input6'.
                stComment = "Input" + ((uint)(lLastInputChannel & 0xFFFF) + 1);

                stDataType = string.Empty;
                stDataTypeInternal = string.Empty;

                if (_cmt == ChannelMappingType.BYTE)
                {
                    // A WORD needs two bytes left. For a size of 5 the loop gives WORD, WORD,
                    // BYTE: three channels covering bytes 0-1, 2-3 and 4.
                    if (j <= (connection.uiTOSize - 2) && connection.uiTOSize >= 2 && deviceOptions._bOnlyByteChannels != true)
                    {
                        stDataTypeInternal = "localTypes:TBitFieldWord";
                        stDataType = "WORD";
                        j = j + 2;
                    }
                    else
                    {
                        stDataTypeInternal = "localTypes:TBitFieldByte";
                        stDataType = "BYTE";
                        j++;
                    }
                }
                else
                {
                    stDataTypeInternal = "localTypes:TBitFieldByte";
                    stDataType = "BYTE";
                    j++;
                }

                // Inputs are added as read channels tagged with the connection number, and the
                // counter rises by one per channel, not per byte.
                this.AddChannelMappingParameter(connector, lLastInputChannel, stDataType, stDataTypeInternal, stComment, _3S.ElreVia.DeviceObject.ChannelType.ChannelRead, AccessRight.arReadWrite, connection.usConnectionNumber);
                lLastInputChannel++;
            }

            //Output mapping
            for (uint j = 0; j < connection.uiOTSize;)
            {
                stComment = "Output" + ((uint)(lLastOutputChannel & 0xFFFF) + 1);

                stDataType = string.Empty;
                stDataTypeInternal = string.Empty;

                if (bOT4Byte)
                {
                    if (j <= (connection.uiOTSize - 2) && connection.uiOTSize >= 2 && deviceOptions._bOnlyByteChannels != true)
                    {
                        stDataTypeInternal = "localTypes:TBitFieldWord";
                        stDataType = "WORD";
                        j = j + 2;
                    }

                    else
                    {
                        stDataTypeInternal = "localTypes:TBitFieldByte";
                        stDataType = "BYTE";
                        j++;
                    }
                }

                else
                {
                    stDataTypeInternal = "localTypes:TBitFieldByte";
                    stDataType = "BYTE";
                    j++;
                }

                // Outputs are write channels, and with one channel per byte the counter rises by
                // the O->T size.
                this.AddChannelMappingParameter(connector, lLastOutputChannel, stDataType, stDataTypeInternal, stComment, _3S.ElreVia.DeviceObject.ChannelType.ChannelWrite, AccessRight.arReadWrite, connection.usConnectionNumber);
                lLastOutputChannel++;
            }
        }

        /// <summary>
        /// Property to get or set the data type use for the channel mapping.
        /// </summary>
        public ChannelMappingType MappingType
        {
            get { return _cmt; }
            set { _cmt = value; }
        }
    }
}
