/*
 * Models one Ethernet channel of a network configuration and reads it from a binary Content
 * cursor. Parse and ParseWithNicSwitch consume the same fields in the same order, the latter
 * adding two flag bytes. Each advances the shared cursor, so consecutive calls read consecutive
 * records. Neither parser reads IsIpDinamic; the caller sets it afterwards. Equals and GetHashCode
 * decide when two channels count as the same configuration.
 */
using System;
using System.Net;

namespace Evsatro.DiagramEditor.Communication.ResumeNetwork
{
    public class NetworkChannel
    {
        /// <summary>
        /// Bytes per IPv4 address. StructSize is a 27-byte record: Id, HasClusterIp and
        /// ClusterMethod take one byte each (3), plus six 4-byte addresses (24). The NIC/switch
        /// variant adds two flag bytes, for 29.
        /// </summary>
        public const int IPV4Size = 4;
        public const int StructSize = 6 * IPV4Size + 3;
        public const int StructSizeWithNicSwitch = StructSize + 2;

        public int Id { get; set; }
        public IPAddress IPAddress { get; set; }
        public IPAddress SubnetMask { get; set; }
        public IPAddress Gateway { get; set; }
        public IPAddress IpPlcANoActive { get; set; }
        public IPAddress IpPlcBNoActive { get; set; }
        public IPAddress IpPlcBActive { get; set; }
        public int ClusterMethod{ get; set; }
        public bool HasClusterIp{ get; set; }
        public bool IsNicTeaming { get; set; }
        public bool IsSwitchMode { get; set; }
        public bool IsIpDinamic {get; set; }
        /// <summary>
        /// Object initializers run in textual order, so the assignment order here is the byte order
        /// on the wire; reordering them changes which bytes land in which property. Any nonzero
        /// flag byte reads as true.
        /// </summary>
        public static NetworkChannel Parse(Content content)
        {
            return  new NetworkChannel
                    {
                        Id = content.NextByte(),
                        IPAddress = ParseIpAddress(content),
                        SubnetMask = ParseIpAddress(content),
                        Gateway = ParseIpAddress(content),
                        HasClusterIp = content.NextByte() != 0,
                        ClusterMethod = content.NextByte(),
                        IpPlcANoActive = ParseIpAddress(content),
                        IpPlcBNoActive = ParseIpAddress(content),
                        IpPlcBActive = ParseIpAddress(content)
                    };
        }

        /// <summary>
        /// Reads the same 27 bytes as Parse, then one byte each for IsNicTeaming and IsSwitchMode,
        /// 29 in all.
        /// </summary>
        public static NetworkChannel ParseWithNicSwitch(Content content)
        {
            return  new NetworkChannel
                    {
                        Id = content.NextByte(),
                        IPAddress = ParseIpAddress(content),
                        SubnetMask = ParseIpAddress(content),
                        Gateway = ParseIpAddress(content),
                        HasClusterIp = content.NextByte() != 0,
                        ClusterMethod = content.NextByte(),
                        IpPlcANoActive = ParseIpAddress(content),
                        IpPlcBNoActive = ParseIpAddress(content),
                        IpPlcBActive = ParseIpAddress(content),
                        IsNicTeaming = content.NextByte() != 0,
                        IsSwitchMode = content.NextByte() != 0
                    };
        }

        public static IPAddress ParseIpAddress(Content content)
        {
            UInt32 value = BitConverter.ToUInt32(content.Bytes, content.Index);
            content.IncIndex(IPV4Size);
            return new IPAddress(value);
        }

        public override bool Equals(Object obj)
        {
            NetworkChannel channel = obj as NetworkChannel;
            if (channel == null)
                return false;

            if (ReferenceEquals(this, channel))
                return true;

            // Cluster values (method and the three PLC addresses) are compared only when both
            // channels have a cluster IP, and then they must match even when both channels are
            // dynamic.
            if (this.HasClusterIp == channel.HasClusterIp && this.HasClusterIp)
            {
                if (ClusterMethod != channel.ClusterMethod ||
                    !IpPlcBActive.Equals(channel.IpPlcBActive) ||
                    !IpPlcANoActive.Equals(channel.IpPlcANoActive) ||
                    !IpPlcBNoActive.Equals(channel.IpPlcBNoActive))
                {
                    return false;
                }
            }

            // Two dynamic-IP channels are equal regardless of Id and addresses. A dynamic and a
            // static channel never are, and two static ones need equal Id, HasClusterIp, address,
            // gateway and mask.
            if (this.IsIpDinamic && channel.IsIpDinamic)
                return true;

            return !this.IsIpDinamic && !channel.IsIpDinamic && 
                this.Id == channel.Id && 
                this.HasClusterIp == channel.HasClusterIp && 
                this.IPAddress.Equals(channel.IPAddress) && 
                Gateway.Equals(channel.Gateway) && 
                this.SubnetMask.Equals(channel.SubnetMask);
        }

        /// <summary>
        /// Uses only fields that Equals compares: all dynamic-IP channels hash alike, and the
        /// cluster values count only with a cluster IP.
        /// </summary>
        public override int GetHashCode()
        {
            // Every dynamic channel hashes to this constant, consistent with Equals treating
            // dynamic channels alike.
            if (this.IsIpDinamic)
                return 17;

            // The arithmetic runs unchecked by default, so large intermediate values wrap around
            // instead of throwing.
            int hash = ((((17 * 23 + Id.GetHashCode()) * 23 +
                   HasClusterIp.GetHashCode()) * 23 +
                   IPAddress.GetHashCode()) * 23 +
                   Gateway.GetHashCode()) * 23 +
                   SubnetMask.GetHashCode();
            // IpPlcANoActive is left out of the hash. That stays consistent with Equals, because
            // channels that are equal still agree on every field that is hashed.
            if (this.HasClusterIp)
                hash = ((hash * 23 + ClusterMethod.GetHashCode()) * 23 +
                   IpPlcBActive.GetHashCode()) * 23 +
                   IpPlcBNoActive.GetHashCode();
            return hash;
        }
    }
}
