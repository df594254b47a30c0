using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;

namespace _3S.ElreVia.DeviceEditorCIP.Mapping
{
    /// <summary>The width of the channels a single-type mapping creates.</summary>
    public enum ChannelMappingType
    {
        BYTE,
        WORD
    }

    /// <summary>
    /// Creates the I/O channels of a connection in the device's parameter set: the inputs from
    /// the T->O data, the outputs from the O->T data, each at the next channel id of its range.
    /// </summary>
    public abstract class BaseMappingCreator
    {
        public abstract void CreateMapping(IConnector connector, EthernetIPConnection connection, ref long lLastInputChannel, ref long lLastOutputChannel);

        /// <summary>
        /// Writes the channel at the id, replacing one that is there (its section is kept): the
        /// comment is its name, stDataType its IEC type; the connection number goes into the
        /// driver specific text.
        /// </summary>
        protected void AddChannelMappingParameter(IConnector connector, long lParameterId, string stDataType, string stDataTypeInternal, string stComment, ChannelType channelType, AccessRight access, ushort usConnectionNumber)
        {
            IParameterSet2 paramSet = (IParameterSet2)connector.HostParameterSet;
            IParameterSection section = null;
            if (paramSet.Contains(lParameterId))
            {
                section = paramSet.GetParameter(lParameterId).Section;
                paramSet.RemoveParameter(lParameterId);
            }
            IStringTable table = paramSet.StringTable;
            IParameter parameter = paramSet.AddParameter(lParameterId, table.CreateStringRef("", stDataTypeInternal, stComment), table.CreateStringRef("", "", string.Empty),
                access, access, channelType, stDataType, section);
            ((IParameter16)parameter).DriverSpecific = usConnectionNumber.ToString();
        }

        /// <summary>The channels of the range from lFirstId on, up to the first gap in the ids.</summary>
        protected static List<IParameter> GetChannels(IConnector connector, long lFirstId)
        {
            var channels = new List<IParameter>();
            for (long id = lFirstId; connector.HostParameterSet.Contains(id); id++)
            {
                channels.Add(connector.HostParameterSet.GetParameter(id));
            }
            return channels;
        }
    }
}
