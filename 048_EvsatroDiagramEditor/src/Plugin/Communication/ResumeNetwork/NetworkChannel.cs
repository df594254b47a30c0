/*
 * Describes one network channel of the device and decodes it from a Content cursor in a fixed
 * field order. Parse and ParseWithNicSwitch read the same leading fields, the latter adding two
 * flag bytes; both use ParseIpAddress, which reads four bytes and advances the shared cursor, so
 * the reads consume bytes in sequence. Equals and GetHashCode compare channels by their addresses,
 * with cluster fields counted only when HasClusterIp is set, and treat dynamic-IP channels as all
 * equal.
 */
namespace Evsatro.DiagramEditor.Plugin.Communication.ResumeNetwork
{
    using System;
    using System.Net;

    public class NetworkChannel
    {
        #region Constants
        public const int IPV4Size = sizeof (Int32);
        /// <summary>
        /// 1 + 4 + 4 + 4 + 1 + 1 + 4 + 4 + 4 = 27 bytes, matching the reads in Parse.
        /// </summary>
        public const int StructSize = sizeof(byte) + IPV4Size + IPV4Size +IPV4Size + sizeof(byte) +  sizeof(byte)
                                      + IPV4Size + IPV4Size + IPV4Size;

        /// <summary>
        /// 5 + 6 × 4 = 29 bytes, the 27 read by Parse plus the two flag bytes read by
        /// ParseWithNicSwitch.
        /// </summary>
        public const int StructSizeWithNicSwitch = (sizeof(byte) * 5) + IPV4Size + IPV4Size + IPV4Size + IPV4Size
                                                   + IPV4Size + IPV4Size;
        #endregion

        #region Properties
        public int Id { get; set; }

        public IPAddress IPAddress { get; set; }

        public IPAddress SubnetMask { get; set; }

        public IPAddress Gateway { get; set; }

        public IPAddress IpPlcANoActive { get; set; }

        public IPAddress IpPlcBNoActive { get; set; }

        public IPAddress IpPlcBActive { get; set; }

        public int ClusterMethod { get; set; }

        public bool HasClusterIp { get; set; }

        public bool IsNicTeaming { get; set; }

        public bool IsSwitchMode { get; set; }

        public bool IsIpDinamic { get; set; }
        #endregion

        #region Static Members
        /// <summary>
        /// Object initializers run in written order, and each assignment consumes bytes from
        /// content, so reordering them changes the expected wire layout; IsIpDinamic is not read
        /// and stays false.
        /// </summary>
        public static NetworkChannel Parse(Content content)
        {
            return new NetworkChannel
                       {
                           Id = content.NextByte,
                           IPAddress = ParseIpAddress(content),
                           SubnetMask = ParseIpAddress(content),
                           Gateway = ParseIpAddress(content),
                           HasClusterIp =  content.NextByte != 0,
                           ClusterMethod = content.NextByte,
                           IpPlcANoActive = ParseIpAddress(content),
                           IpPlcBNoActive = ParseIpAddress(content),
                           IpPlcBActive = ParseIpAddress(content),
                       };
        }

        /// <summary>
        /// Same layout as Parse, followed by one byte each for IsNicTeaming and IsSwitchMode, where
        /// any nonzero byte means true.
        /// </summary>
        public static NetworkChannel ParseWithNicSwitch(Content content)
        {
            return new NetworkChannel
                       {
                           Id = content.NextByte,
                           IPAddress = ParseIpAddress(content),
                           SubnetMask = ParseIpAddress(content),
                           Gateway = ParseIpAddress(content),
                           HasClusterIp = content.NextByte != 0,
                           ClusterMethod = content.NextByte,
                           IpPlcANoActive = ParseIpAddress(content),
                           IpPlcBNoActive = ParseIpAddress(content),
                           IpPlcBActive = ParseIpAddress(content),
                           IsNicTeaming = content.NextByte != 0,
                           IsSwitchMode = content.NextByte != 0,
                       };
        }

        public static IPAddress ParseIpAddress(Content content)
        {
            // The four bytes are read in machine byte order; on a little-endian machine bytes
            // 192,168,0,1 give 0x0100A8C0, which the IPAddress(long) constructor turns back into
            // 192.168.0.1.
            uint unsignedValue = BitConverter.ToUInt32(content.Bytes, content.Index);
            content.IncIndex(IPV4Size);
            return new IPAddress(unsignedValue);
        }
        #endregion

        #region Base(s) Methods Overrided

        /// <summary>
        /// Null or a non-NetworkChannel argument gives false before the reference check.
        /// </summary>
        public override bool Equals(Object obj)
        {
            NetworkChannel network = obj as NetworkChannel;

            if (network == null)
            {
                return false;
            }

            if (ReferenceEquals(this, network))
            {
                return true;
            }

            // Cluster method and addresses are compared only when both channels have HasClusterIp
            // set; if the flags differ, the final check rejects the pair unless both channels are
            // dynamic.
            if (HasClusterIp == network.HasClusterIp && HasClusterIp)
            {
                if ((ClusterMethod != network.ClusterMethod || !IpPlcBActive.Equals(network.IpPlcBActive) ||
                     !IpPlcANoActive.Equals(network.IpPlcANoActive) || !IpPlcBNoActive.Equals(network.IpPlcBNoActive)))
                {
                    return false;
                }
            }

            // Two dynamic-IP channels are equal whatever their addresses, so GetHashCode gives them
            // all the same value.
            if (IsIpDinamic && network.IsIpDinamic)
            {
                return true;
            }

            // Static channels match on Id, HasClusterIp, address, gateway and mask, and a dynamic
            // channel never equals a static one.
            return !IsIpDinamic && !network.IsIpDinamic &&
                 (Id == network.Id && HasClusterIp == network.HasClusterIp
                   && IPAddress.Equals(network.IPAddress) && Gateway.Equals(network.Gateway) && SubnetMask.Equals(network.SubnetMask));
        }

        public override int GetHashCode()
        {
            if (IsIpDinamic)
            {
                return 17;
            }

            // Starting from 17 * 23, each step computes hash * 23 + the next field's hash;
            // unchecked lets the products wrap on overflow instead of throwing.
            int hash = unchecked((((((17 * 23) + Id.GetHashCode()) * 23 + HasClusterIp.GetHashCode()) * 23 + IPAddress.GetHashCode()) * 23 + Gateway.GetHashCode()) * 23 + SubnetMask.GetHashCode());
            if (HasClusterIp)
            {
                // Cluster fields are folded in only when HasClusterIp is set, mirroring Equals;
                // IpPlcANoActive is compared in Equals but not hashed, which still keeps equal
                // channels' hashes equal.
                hash = unchecked(((hash * 23 + ClusterMethod.GetHashCode()) * 23 + IpPlcBActive.GetHashCode()) * 23 + IpPlcBNoActive.GetHashCode());
            }

            return hash;
        }
        #endregion
    }
}
