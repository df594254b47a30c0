using System.Collections.Generic;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;

namespace _3S.ElreVia.DeviceEditorCIP.Mapping
{
    /// <summary>
    /// Maps each parameter of a connection's assemblies to its own channel (producing assembly:
    /// inputs, consuming assembly: outputs), typed and named after the parameter. Channels can be
    /// inserted, removed, swapped and edited within their range.
    /// </summary>
    public class CIPParameterMappingCreator : BaseMappingCreator
    {
        public override void CreateMapping(IConnector connector, EthernetIPConnection connection, ref long lLastInputChannel, ref long lLastOutputChannel)
        {
            if (connection.ProducingAssembly != null)
            {
                foreach (CIPParameter param in connection.ProducingAssembly.AssemblyParameters)
                {
                    AddChannel(connector, lLastInputChannel++, param, ChannelType.ChannelRead, connection.usConnectionNumber);
                }
            }
            if (connection.ConsumingAssembly != null)
            {
                foreach (CIPParameter param in connection.ConsumingAssembly.AssemblyParameters)
                {
                    AddChannel(connector, lLastOutputChannel++, param, ChannelType.ChannelWrite, connection.usConnectionNumber);
                }
            }
        }

        /// <summary>Moves the channels from the id on one up and puts a BYTE channel of the connection at the id.</summary>
        public void InsertChannel(IConnector connector, EthernetIPConnection connection, long lParameterId)
        {
            List<IParameter> channels = GetChannels(connector, lParameterId);
            ChannelType channelType = channels.Count > 0 ? channels[0].ChannelType : ChannelType.ChannelRead;
            for (int i = channels.Count - 1; i >= 0; i--)
            {
                Move(connector, channels[i], lParameterId + i + 1);
            }
            AddChannelMappingParameter(connector, lParameterId, "BYTE", "BYTE", string.Empty, channelType, AccessRight.arReadWrite, connection.usConnectionNumber);
        }

        /// <summary>Removes the channel and moves the ones after it one down.</summary>
        public void RemoveChannel(IConnector connector, long lParameterId)
        {
            List<IParameter> channels = GetChannels(connector, lParameterId + 1);
            connector.HostParameterSet.RemoveParameter(lParameterId);
            for (int i = 0; i < channels.Count; i++)
            {
                Move(connector, channels[i], lParameterId + i);
            }
        }

        public void SwapChannels(IConnector connector, long lParameterId1, long lParameterId2)
        {
            IParameter first = connector.HostParameterSet.GetParameter(lParameterId1);
            IParameter second = connector.HostParameterSet.GetParameter(lParameterId2);
            Write(connector, second, lParameterId1);
            Write(connector, first, lParameterId2);
        }

        /// <summary>Gives the channel the name and type of the CIP parameter.</summary>
        public void EditChannel(IConnector connector, CIPParameter cipParam, long lParameterId)
        {
            IParameter channel = connector.HostParameterSet.GetParameter(lParameterId);
            AddChannel(connector, lParameterId, cipParam, channel.ChannelType, ushort.Parse(((IParameter16)channel).DriverSpecific));
        }

        private void AddChannel(IConnector connector, long lParameterId, CIPParameter param, ChannelType channelType, ushort usConnectionNumber)
        {
            string stType = CIPHelper.MapCIPTypeToIECType(param.Datatype.ToDataTypeString());
            AddChannelMappingParameter(connector, lParameterId, stType, stType, param.stParameterName, channelType, AccessRight.arReadWrite, usConnectionNumber);
        }

        /// <summary>Writes the channel again at the other id (replacing what is there), with its name, type and connection.</summary>
        private void Move(IConnector connector, IParameter channel, long lParameterId)
        {
            connector.HostParameterSet.RemoveParameter(channel.Id);
            Write(connector, channel, lParameterId);
        }

        private void Write(IConnector connector, IParameter channel, long lParameterId)
        {
            AddChannelMappingParameter(connector, lParameterId, channel.BaseType, channel.BaseType, channel.VisibleName, channel.ChannelType, AccessRight.arReadWrite,
                ushort.Parse(((IParameter16)channel).DriverSpecific));
        }
    }
}
