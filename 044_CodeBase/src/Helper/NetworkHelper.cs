using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace CodeBase.Helper
{
    /// <summary>
    /// Checks of the IPv4 settings of a network interface (address, subnet mask, gateway). Each
    /// check gives an empty <see cref="ErrorMessage"/> when it passes.
    /// </summary>
    public class NetworkHelper
    {
        private const string InvalidAddress = "is not a valid IP address";
        private const string InvalidSubnetMask = "is not a valid subnet mask";
        private const string OutsideGatewaySubnet = "is not in the subnet of the gateway";
        private const string LocalBroadcast = "is the broadcast address of its subnet";
        private const string SubnetIdentifier = "is the identifier of its subnet";
        private const string SameAddress = "has the same address as";
        private const string SameNetwork = "is in the same network as";

        /// <summary>
        /// The address the text spells out as four dotted numbers; null for anything else.
        /// </summary>
        public static IPAddress GetIPAddress(string value)
        {
            IPAddress address;
            if (string.IsNullOrWhiteSpace(value) || value.Split('.').Length != 4
                || !IPAddress.TryParse(value.Trim(), out address) || address.AddressFamily != AddressFamily.InterNetwork)
            {
                return null;
            }

            return address;
        }

        /// <summary>
        /// Whether the text is an IPv4 address, dotted or in the device parameters' form [192, 168, 1, 1].
        /// </summary>
        public static bool IsValidIP(string value)
        {
            return value != null && GetIPAddress(value.Trim().Trim('[', ']').Replace(", ", ".").Replace(",", ".")) != null;
        }

        public static bool CheckValidIPAddress(string value, string fieldName, ref IPAddress address, ref ErrorMessage errorMessage)
        {
            address = GetIPAddress(value);
            return Check(address != null, fieldName, InvalidAddress, ref errorMessage);
        }

        public static bool CheckValidSubnetMask(string value, ref IPAddress subnetMask, ref ErrorMessage errorMessage)
        {
            subnetMask = GetIPAddress(value);
            uint mask = subnetMask == null ? 0 : ToUInt(subnetMask);
            // The ones of a mask come first: inverted, it is one less than a power of two.
            bool contiguous = subnetMask != null && mask != 0 && ((~mask + 1) & ~mask) == 0;
            return Check(contiguous, value, InvalidSubnetMask, ref errorMessage);
        }

        public static bool CheckValidGateway(string value, out IPAddress gateway, out ErrorMessage errorMessage)
        {
            bool wasEmpty = false;
            gateway = null;
            errorMessage = null;
            return CheckValidGateway(value, false, ref wasEmpty, ref gateway, ref errorMessage);
        }

        /// <summary>
        /// An empty gateway passes when it may be left empty.
        /// </summary>
        public static bool CheckValidGateway(string value, bool ignoreIfEmpty, ref bool wasEmpty, ref IPAddress gateway, ref ErrorMessage errorMessage)
        {
            wasEmpty = string.IsNullOrWhiteSpace(value);
            if (wasEmpty && ignoreIfEmpty)
            {
                gateway = null;
                return Check(true, string.Empty, string.Empty, ref errorMessage);
            }

            return CheckValidIPAddress(value, value, ref gateway, ref errorMessage);
        }

        public static bool CheckIPAdressInGatewaySubnet(IPAddress address, string fieldName, IPAddress subnetMask, IPAddress gateway, ref ErrorMessage errorMessage)
        {
            bool inSubnet = gateway == null || (ToUInt(address) & ToUInt(subnetMask)) == (ToUInt(gateway) & ToUInt(subnetMask));
            return Check(inSubnet, fieldName, OutsideGatewaySubnet, ref errorMessage);
        }

        /// <summary>
        /// True (with the error) when the host part of the address is all ones.
        /// </summary>
        public static bool CheckLocalBroadcast(IPAddress address, string fieldName, IPAddress subnetMask, ref ErrorMessage errorMessage)
        {
            uint hostBits = ~ToUInt(subnetMask);
            return !Check((ToUInt(address) & hostBits) != hostBits, fieldName, LocalBroadcast, ref errorMessage);
        }

        /// <summary>
        /// True (with the error) when the host part of the address is all zeros.
        /// </summary>
        public static bool CheckSubnetIdentifier(IPAddress address, string fieldName, IPAddress subnetMask, ref ErrorMessage errorMessage)
        {
            return !Check((ToUInt(address) & ~ToUInt(subnetMask)) != 0, fieldName, SubnetIdentifier, ref errorMessage);
        }

        /// <summary>
        /// True (with the error on the second field) when both fields hold the same address.
        /// </summary>
        public static bool CheckSameIP(IPAddress first, IPAddress second, string firstFieldName, string secondFieldName, ref ErrorMessage errorMessage)
        {
            return !Check(!first.Equals(second), secondFieldName, SameAddress + " " + firstFieldName, ref errorMessage);
        }

        /// <summary>
        /// True (with the message) when the two nets' subnets overlap.
        /// </summary>
        public static bool CheckFirstAndNextNetSameNetwork(IPAddress firstGateway, IPAddress firstSubnetMask, string firstNetName,
            IPAddress nextGateway, IPAddress nextSubnetMask, string nextNetName, out string message)
        {
            message = string.Empty;
            if (new[] { firstGateway, firstSubnetMask, nextGateway, nextSubnetMask }.Any(a => a == null))
            {
                return false;
            }

            // Two subnets overlap when both gateways fall in the wider of the two masks.
            uint mask = ToUInt(firstSubnetMask) & ToUInt(nextSubnetMask);
            if ((ToUInt(firstGateway) & mask) != (ToUInt(nextGateway) & mask))
            {
                return false;
            }

            message = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", nextNetName, SameNetwork, firstNetName);
            return true;
        }

        private static bool Check(bool passed, string fieldName, string problem, ref ErrorMessage errorMessage)
        {
            errorMessage = passed
                ? new ErrorMessage(string.Empty, string.Empty)
                : new ErrorMessage(string.Format(CultureInfo.InvariantCulture, "{0}: {1}", fieldName, problem), problem);
            return passed;
        }

        private static uint ToUInt(IPAddress address)
        {
            byte[] bytes = address.GetAddressBytes();
            return (uint)(bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]);
        }
    }
}
