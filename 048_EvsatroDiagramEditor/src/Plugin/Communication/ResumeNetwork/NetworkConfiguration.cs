/*
 * Holds a CPU's Ethernet configuration: a list of NetworkChannel entries, the active channel
 * index, and flags for NIC teaming and dynamic MAC change. An instance is built either from the
 * project's CPU device parameters by CreateFromCpu or from a byte stream read through Content by
 * Parse. Two instances can be compared with Equals. CreateFromCpu sorts the channels by Id, while
 * Parse keeps stream order. IsDhcpVersion is static, so the most recent Parse call sets it for
 * every instance.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Plugin.Communication.ResumeNetwork
{
	public class NetworkConfiguration
	{
		/// <summary>
		/// These are the four header bytes Parse reads before the channel records: active channel,
		/// channel count, teaming state and DHCP state.
		/// </summary>
		public const int StructSize = 4;
		private List<NetworkChannel> _channels;
		/// <summary>
		/// The read-only view is created on first access and then kept. It wraps the live list, so
		/// channels added later show through it.
		/// </summary>
		private ReadOnlyCollection<NetworkChannel> _channelsReadOnly;

		public NetworkConfiguration()
		{
			 _channels = new List<NetworkChannel>();
		}

		public int ActiveChannelIndex { get; set; }

		public bool IsNicTeamEnabled { get; set; }

		public static bool IsDhcpVersion { get; set; }

		public bool IsDynamicallyChangingMac { get; set; }

		public int ChannelsCount
		{
			get
			{
				return _channels.Count;
			}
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

		public static NetworkConfiguration CreateFromCpu(int projectHandle)
		{
			var cpuDeviceObject = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
			var config = new NetworkConfiguration();
			var cpuDevice = Configuration.FindDevice(cpuDeviceObject.MetaObject) as Evsatro.Devices.DeviceData.DevicesBase.ICpuDevice;
			// The configuration-wide teaming and MAC flags are rewritten by every channel until
			// the first one that has a teaming parameter. For example, channel 1 without that
			// parameter and channel 2 with it both write the flags; channel 3 then leaves them
			// alone.
			var teamingFirstTimeControl = false;

			foreach (var nicChannel in Evsatro.Devices.DeviceData.DevicesBase.CpuDeviceMethods.GetExternalEthernetConnectors(cpuDevice))
            {
				var networkChannel = new NetworkChannel();

				var communicationParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(1, nicChannel);
				var subnetParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(2, nicChannel);
				var gatewayParamater = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(3, nicChannel);
				var ipPlcANoActiveParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(4, nicChannel);
				var ipPlcBNoActiveParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(5, nicChannel);
				var ipPlcBActiveParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(13, nicChannel);
				var clusterPhysicalNetParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(14, nicChannel);
				var teamingParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(6, nicChannel); 
				var dinamicMacParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(7, nicChannel);
				var ethernetTeamingParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(15, nicChannel);
				var isIpDhcpParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(20, nicChannel); //IPDhcp parameter is isIpDhcp

				// The per-channel teaming and switch-mode values are set only when both parameters
				// exist; otherwise they keep their defaults.
				if (teamingParameter != null && ethernetTeamingParameter != null)
				{
					networkChannel.IsNicTeaming = ParameterHelper.GetBooleanValue(teamingParameter, false);
					networkChannel.IsSwitchMode = ParameterHelper.GetBooleanValue(ethernetTeamingParameter, false);
				}

				if (!teamingFirstTimeControl)
				{
					config.IsNicTeamEnabled = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetBooleanValue(teamingParameter, false);
					config.IsDynamicallyChangingMac = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetBooleanValue(dinamicMacParameter, false);
				}

				// The Id is the last character of the visible interface name, read as a digit. For
				// example, "NET 3" gives 3, but "NET 10" gives 0, and a non-digit last character
				// throws FormatException.
				networkChannel.Id = int.Parse(nicChannel.VisibleInterfaceName[nicChannel.VisibleInterfaceName.Length - 1].ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
				networkChannel.IPAddress = GetIPAddress(communicationParameter);
                networkChannel.SubnetMask = GetIPAddress(subnetParameter);
                networkChannel.Gateway = GetIPAddress(gatewayParamater);
				networkChannel.IpPlcBActive = GetIPAddress(ipPlcBActiveParameter);
				networkChannel.IpPlcANoActive = GetIPAddress(ipPlcANoActiveParameter);
				networkChannel.IpPlcBNoActive = GetIPAddress(ipPlcBNoActiveParameter);
				networkChannel.ClusterMethod = ParameterHelper.GetIntegerValue(clusterPhysicalNetParameter, 0);
				
				// The same project-wide redundancy result is stored on every channel.
				networkChannel.HasClusterIp = RedundancyHelper.GetRedundancyInfo(projectHandle) == CodeBase.Enuns.RedundancyInfoEnum.Ok;

				if (isIpDhcpParameter != null) {
					// Boolean.Parse accepts only "True" or "False", ignoring case and surrounding
					// whitespace. Any other text throws.
					networkChannel.IsIpDinamic = Boolean.Parse(isIpDhcpParameter.Value);
				}

				config._channels.Add(networkChannel);

				teamingFirstTimeControl |= teamingParameter != null;
            }

			// The channels are sorted by Id so that their order does not depend on the order of
			// the connectors.
			SortChannels(config._channels);

			return config;
		}

		public static NetworkConfiguration Parse(Content content)
		{
			// If fewer than StructSize bytes remain, Parse returns null without reading anything.
			if (content.Count >= StructSize)
			{
				int startIndex = content.Index;
                var config = new NetworkConfiguration();
				config.ActiveChannelIndex = content.NextByte;
				byte channelsCount = content.NextByte;
				byte teamingEnabled = content.NextByte;
				byte NIC_DHCP_STATE = content.NextByte;

                // Exactly six channels selects the 29-byte-per-channel layout used by
                // ParseWithNicSwitch. Any other count uses the 27-byte NetworkChannel.Parse
                // layout. For example, 6 channels from index 0 need content.Count of at least 178,
                // since 6*29+4-1=177 must be less than Count.
                if (channelsCount == 6)
                {
                    if(((channelsCount * 29) + StructSize + startIndex - 1) < content.Count)
                    {
						// A teamingEnabled byte of 0 turns both flags off, 1 enables teaming only,
						// and 2 or more enables teaming and dynamic MAC change.
						config.IsNicTeamEnabled = teamingEnabled > 0;
						config.IsDynamicallyChangingMac = teamingEnabled > 1;
						for (int i = 0; i < channelsCount; i++)
						{
							config._channels.Add(NetworkChannel.ParseWithNicSwitch(content));
						}
					}
                }
                else
                {
					// If the size check fails, no channels are added and both flags stay false.
					// ActiveChannelIndex is set anyway.
					if(((channelsCount * 27) + StructSize + startIndex - 1) < content.Count)
                    {
						config.IsNicTeamEnabled = teamingEnabled > 0;
						config.IsDynamicallyChangingMac = teamingEnabled > 1;
						for (int i = 0; i < channelsCount; i++)
						{
							config._channels.Add(NetworkChannel.Parse(content));
						}
					}
				}

				// This static flag is reset on every header read, so it reflects only the latest
				// parse.
				IsDhcpVersion = false;
				if (NIC_DHCP_STATE == 1)
				{
					IsDhcpVersion = true;

					// When the DHCP state byte is 1, one byte per channel follows the channel
					// records. Any non-zero byte marks that channel's IP as dynamic.
					for (int i = 0; i < channelsCount; i++)
					{
						config._channels[i].IsIpDinamic = System.Convert.ToBoolean(content.NextByte);
					}
				}

				return config;
			}

			return null;
		}

		/// <summary>
		/// Channels are compared pairwise in order, together with the active index and both flags.
		/// IsDhcpVersion is not compared. Because Parse does not sort, a parsed configuration whose
		/// channels come in a different order than a CreateFromCpu one compares unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			NetworkConfiguration ethernetConfig = obj as NetworkConfiguration;

			if (ethernetConfig == null)
			{
				return false;
			}

			if (Object.ReferenceEquals(this, ethernetConfig))
			{
				return true;
			}

			if (this.ChannelsCount == ethernetConfig.ChannelsCount)
			{   
				for (int i = 0; i < this.ChannelsCount; i++)
				{
					if (!this.Channels[i].Equals(ethernetConfig.Channels[i]))
					{
						return false;
					}
				}

				return this.ActiveChannelIndex == ethernetConfig.ActiveChannelIndex
					&& this.IsNicTeamEnabled == ethernetConfig.IsNicTeamEnabled
					&& this.IsDynamicallyChangingMac == ethernetConfig.IsDynamicallyChangingMac;
			}

			return false;
		}

		/// <summary>
		/// The hash mixes the scalar fields and the channel count, but not the channel contents.
		/// Equal objects therefore hash equally, while configurations that differ only in channel
		/// data collide.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + ActiveChannelIndex.GetHashCode();
			hash = hash * 23 + this.ChannelsCount;
			hash = hash * 23 + this.IsDynamicallyChangingMac.GetHashCode();
			hash = hash * 23 + this.IsNicTeamEnabled.GetHashCode();
			return hash;
		}

		private static void SortChannels(List<NetworkChannel> channels)
		{
			channels.Sort((a, b) => a.Id.CompareTo(b.Id));
		}

		private static IPAddress GetIPAddress(_3S.ElreVia.DeviceObject.IParameter param)
		{
			// IPAddress.Any is passed to ParameterHelper as the fallback value for this parameter.
			return ParameterHelper.GetIPAddress(param, IPAddress.Any);
		}
	}
}
