/*
 * Describes a controller's network setup as a list of channels plus header flags. It is built
 * either from the active application's CPU device or from a Content byte cursor. CreateFromCpu
 * reads connector parameters and sorts the channels by Id. Parse decodes a 4-byte header, channel
 * records whose size depends on the version, optional per-channel dynamic-IP bytes and an optional
 * configured-by-web byte. Equals compares channels position by position, so channel order matters.
 * The static IsDhcpVersion is shared by all instances and rewritten on each Parse.
 */
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.Configurations.Helpers;
using _3S.ElreVia.DeviceObject;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Collections.ObjectModel;
using System.Linq;

namespace Evsatro.DiagramEditor.Communication.ResumeNetwork
{
    public class NetworkConfiguration
    {
        /// <summary>
        /// These are the header bytes Parse reads: active channel index, channel count, NIC-teaming
        /// byte and communication version.
        /// </summary>
        public const int StructSize = 4;

        private readonly List<NetworkChannel> _channels;
        /// <summary>
        /// Created on the first read of Channels; it wraps _channels itself, so channels added
        /// later still show through it.
        /// </summary>
        private ReadOnlyCollection<NetworkChannel> _channelsReadOnly;

        public NetworkConfiguration()
        {
            _channels = new List<NetworkChannel>();
        }

        public bool IsConfiguredByWeb { get; set; }
        public int ActiveChannelIndex { get; set; }
        public bool IsNicTeamEnabled { get; set; }
        /// <summary>
        /// Static, so every Parse call overwrites it; after several blocks are parsed, it reflects
        /// only the last one.
        /// </summary>
        public static bool IsDhcpVersion { get; set; }
        public bool IsDynamicallyChangingMac { get; set; }

        public int ChannelsCount
        {
            get { return _channels.Count; }
        }

        public ReadOnlyCollection<NetworkChannel> Channels
        {
            get
            {
                if (_channelsReadOnly == null)
                {
                    _channelsReadOnly = new ReadOnlyCollection<NetworkChannel>(_channels);
                }

                return _channelsReadOnly;
            }
        }

        [Obsolete("MULTI-TARGET.")]
        public static NetworkConfiguration CreateFromCpu()
        {
            _3S.ElreVia.Core.Objects.IMetaObjectStub application =
                CodeObject.Finder.GetActiveApplication();
            _3S.ElreVia.Core.Objects.IMetaObjectStub notRedundantCpu =
                AP.NextoSystem.GetCpuDeviceFrom(application);

            NetworkConfiguration config = new NetworkConfiguration();
            // Stays false until a connector with a NIC-teaming parameter has been seen. Until then
            // each connector overwrites the configuration-level teaming and MAC flags. The values
            // therefore come from the first connector that has that parameter, or from the last
            // connector if none has it.
            bool isfirst = false;
            foreach (_3S.ElreVia.Core.Objects.IMetaObjectStub metaObject in 
                Devices.Configurations.Helpers.EthernetHelper.GetEthernetConnectors(notRedundantCpu))
            {
                _3S.ElreVia.DeviceObject.IExplicitConnector eConnector = 
                    CodeObject.MetaObjectStubExtension.To<_3S.ElreVia.DeviceObject.IExplicitConnector>(metaObject, false);
                NetworkChannel channel = new NetworkChannel();
                // Parameters are fetched from the connector by numeric id, and any of them may
                // come back null.
                _3S.ElreVia.DeviceObject.IParameter8 ipAddressParam =
                    ParameterHelper.GetConnectorParameter(1, eConnector);
                _3S.ElreVia.DeviceObject.IParameter8 subnetMaskParam =
                    ParameterHelper.GetConnectorParameter(2, eConnector);
                _3S.ElreVia.DeviceObject.IParameter8 gatewayParam =
                    ParameterHelper.GetConnectorParameter(3, eConnector);
                _3S.ElreVia.DeviceObject.IParameter8 ipAddressANoActiveParam =
                    ParameterHelper.GetConnectorParameter(4, eConnector);
                _3S.ElreVia.DeviceObject.IParameter8 ipAddressBNoActiveParam =
                    ParameterHelper.GetConnectorParameter(5, eConnector);
                _3S.ElreVia.DeviceObject.IParameter8 ipAddressBActiveParam =
                    ParameterHelper.GetConnectorParameter(13, eConnector);
                _3S.ElreVia.DeviceObject.IParameter8 clusterMethodParam =
                    ParameterHelper.GetConnectorParameter(14, eConnector);
                _3S.ElreVia.DeviceObject.IParameter8 isNicTeamingParam =
                    ParameterHelper.GetConnectorParameter(6, eConnector);
                _3S.ElreVia.DeviceObject.IParameter8 isDynamicLallyChangingMacParam =
                    ParameterHelper.GetConnectorParameter(7, eConnector);
                _3S.ElreVia.DeviceObject.IParameter8 isSwitchModeParam =
                    ParameterHelper.GetConnectorParameter(15, eConnector);
                _3S.ElreVia.DeviceObject.IParameter8 ipDinamicParam =
                    ParameterHelper.GetConnectorParameter(20, eConnector);
                // Teaming and switch mode are taken only when both parameters exist; otherwise
                // both stay false.
                if (isNicTeamingParam != null && isSwitchModeParam != null)
                {
                    channel.IsNicTeaming = ParameterHelper.GetBooleanValue(isNicTeamingParam, false);
                    channel.IsSwitchMode = ParameterHelper.GetBooleanValue(isSwitchModeParam, false);
                }
                if (!isfirst)
                {
                    config.IsNicTeamEnabled = ParameterHelper.GetBooleanValue(isNicTeamingParam, false);
                    config.IsDynamicallyChangingMac = ParameterHelper.GetBooleanValue(isDynamicLallyChangingMacParam, false);
                }
                // The Id is the last character of the visible interface name, parsed as a number:
                // a name ending in 3 gives Id 3. Only one digit is read, and a non-digit ending
                // makes Int32.Parse throw FormatException.
                channel.Id = Int32.Parse(eConnector.VisibleInterfaceName[eConnector.VisibleInterfaceName.Length - 1].ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                // Each address is read with IPAddress.Any passed as the default value.
                channel.IPAddress = GetIPAddress(ipAddressParam);
                channel.SubnetMask = GetIPAddress(subnetMaskParam);
                channel.Gateway = GetIPAddress(gatewayParam);
                channel.IpPlcBActive = GetIPAddress(ipAddressBActiveParam);
                channel.IpPlcANoActive = GetIPAddress(ipAddressANoActiveParam);
                channel.IpPlcBNoActive = GetIPAddress(ipAddressBNoActiveParam);
                channel.ClusterMethod = ParameterHelper.GetIntegerValue(clusterMethodParam, 0);
                // Every channel gets the same HasClusterIp, true only when the application's
                // redundancy info is cluster redundancy.
                channel.HasClusterIp = Devices.Configurations.Helpers.RedundancyHelper.GetRedundancyInfoFrom(application) == 
                                                                            CodeBase.Enuns.RedundancyInfoEnum.ClusterRedundancy;
                if (ipDinamicParam != null)
                {
                    // bool.Parse accepts only "True" or "False", in any case and with surrounding
                    // whitespace, and throws FormatException otherwise. Without the parameter,
                    // IsIpDinamic stays false.
                    channel.IsIpDinamic = bool.Parse(ipDinamicParam.Value);
                }
                config._channels.Add(channel);
                isfirst |= isNicTeamingParam != null;
            }

            // Sorting by Id makes Channels and the positional Equals follow interface numbering.
            // List.Sort is not stable, so channels with equal Id may swap.
            SortChannels(config._channels);
            return config;
        }

        /// <summary>
        /// Reads from the cursor's current position. On success the cursor ends after the header,
        /// the channel records and any trailing bytes the version adds.
        /// </summary>
        public static NetworkConfiguration Parse(Content content)
        {
            // Returns null, consuming nothing, when content.Count is below the four header bytes.
            if (content.Count < StructSize)
                return null;

            // Start position, used below to check that the remaining bytes hold all channel
            // records.
            int index = content.Index;
            NetworkConfiguration ncConfig = new NetworkConfiguration {ActiveChannelIndex = content.NextByte()};
            byte channelsCount = content.NextByte();
            byte isNicTeamEnabled = content.NextByte();
            byte communicationVersion = content.NextByte();

            //If is old version or the new version requires that we use NetworkChannel.StructSizeWithNicSwitch
            if ((communicationVersion < 2 && channelsCount == 6) || communicationVersion >= 2)
            {
                // Version 2 and later, and older versions reporting exactly 6 channels, use
                // 29-byte records; all others use 27. For 6 channels at offset 0: 6 × 29 + 4 + (0
                // − 1) = 177, so Count must be at least 178. If the check fails, no channels are
                // read and both flags stay false, although the header has already been consumed.
                if (channelsCount * NetworkChannel.StructSizeWithNicSwitch + StructSize + (index - 1) < content.Count)
                {
                    // The teaming byte carries two flags: 1 enables NIC teaming only, and 2 or
                    // more also sets dynamically changing MAC.
                    ncConfig.IsNicTeamEnabled = isNicTeamEnabled > 0;
                    ncConfig.IsDynamicallyChangingMac = isNicTeamEnabled > 1;

                    for (int i = 0; i < channelsCount; i++)
                    {
                        ncConfig._channels.Add(NetworkChannel.ParseWithNicSwitch(content));
                    }
                }
            }
            else
            {
                // Old-layout check: for 2 channels at offset 0, 2 × 27 + 4 − 1 = 57, so Count must
                // exceed 57.
                if (channelsCount * NetworkChannel.StructSize + StructSize + (index - 1) < content.Count)
                {
                    ncConfig.IsNicTeamEnabled = isNicTeamEnabled > 0;
                    ncConfig.IsDynamicallyChangingMac = isNicTeamEnabled > 1;

                    for (int i = 0; i < channelsCount; i++)
                    {
                        ncConfig._channels.Add(NetworkChannel.Parse(content));
                    }
                }
            }
            // Reset first, so a version-0 or channel-less block clears the value left by an
            // earlier parse.
            IsDhcpVersion = false;
            // From version 1 on, one byte per channel follows all the records, and nonzero means a
            // dynamic IP. The loop can use channelsCount because channels are added all or none,
            // so it equals the list size.
            if (communicationVersion >= 1 && ncConfig._channels.Count > 0)
            {
                IsDhcpVersion = true;
                for (int i = 0; i < channelsCount; i++)
                {
                    ncConfig._channels[i].IsIpDinamic = Convert.ToBoolean(content.NextByte());
                }
            }
            // Version 3 and later append one more byte for IsConfiguredByWeb; it is read even when
            // no channels were parsed.
            if (communicationVersion >= 3)
                ncConfig.IsConfiguredByWeb = Convert.ToBoolean(content.NextByte());

            return ncConfig;
        }

        /// <summary>
        /// Equal when channel counts match, channels match position by position under
        /// NetworkChannel.Equals, and the active index, teaming and MAC flags match.
        /// IsConfiguredByWeb is not compared.
        /// </summary>
        public override bool Equals(Object obj)
        {
            NetworkConfiguration config = obj as NetworkConfiguration;
            if (config == null)
                return false;

            if (ReferenceEquals(this, config))
                return true;

            if (this.ChannelsCount != config.ChannelsCount)
                return false;

            for (int i = 0; i < ChannelsCount; i++)
            {
                if (!Channels[i].Equals(config.Channels[i]))
                    return false;
            }

            return this.ActiveChannelIndex == config.ActiveChannelIndex &&
                this.IsNicTeamEnabled == config.IsNicTeamEnabled &&
                this.IsDynamicallyChangingMac == config.IsDynamicallyChangingMac;
        }

        public override int GetHashCode()
        {
            // Hashes only the header values and the channel count, all of which Equals requires to
            // match, so equal configurations hash alike.
            return (((17 * 23 + ActiveChannelIndex.GetHashCode()) * 23 +
                   ChannelsCount) * 23 +
                   IsDynamicallyChangingMac.GetHashCode()) * 23 +
                   IsNicTeamEnabled.GetHashCode();

        }

        private static void SortChannels(List<NetworkChannel> channels)
        {
            channels.Sort((a, b) => a.Id.CompareTo(b.Id));
        }

        private static IPAddress GetIPAddress(_3S.ElreVia.DeviceObject.IParameter param)
        {
            // Passes IPAddress.Any to ParameterHelper.GetIPAddress as the default value.
            return Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetIPAddress(param, IPAddress.Any);
        }
    }
}
