// Stand-in for the host platform: name-based GUIDs (RFC 4122): the same namespace, object and name give the same
// GUID each time, so generated objects keep their ids from one generation to the next.
using System;
using System.Security.Cryptography;
using System.Text;

namespace PELTELOR.ElreVia.Utilities
{
    public static class GuidHelper
    {
        public enum UUIDVersion
        {
            NameBasedGuidVersion3 = 3,
            NameBasedGuidVersion5 = 5
        }

        public static Guid CreateNameBasedGuid(Guid namespaceGuid, Guid objectGuid, string stName)
        {
            return CreateNameBasedGuid(namespaceGuid, objectGuid, stName, UUIDVersion.NameBasedGuidVersion3);
        }

        /// <summary>The GUID of the name, qualified by the object, in the namespace.</summary>
        public static Guid CreateNameBasedGuid(Guid namespaceGuid, Guid objectGuid, string stName, UUIDVersion version)
        {
            byte[] ns = ToNetworkOrder(namespaceGuid.ToByteArray());
            byte[] name = Encoding.UTF8.GetBytes(objectGuid.ToString("D") + stName);
            byte[] input = new byte[ns.Length + name.Length];
            Buffer.BlockCopy(ns, 0, input, 0, ns.Length);
            Buffer.BlockCopy(name, 0, input, ns.Length, name.Length);
            byte[] hash;
            using (HashAlgorithm algorithm = version == UUIDVersion.NameBasedGuidVersion5 ? (HashAlgorithm)SHA1.Create() : MD5.Create())
                hash = algorithm.ComputeHash(input);
            byte[] guid = new byte[16];
            Array.Copy(hash, guid, 16);
            guid[6] = (byte)((guid[6] & 0x0F) | ((int)version << 4));
            guid[8] = (byte)((guid[8] & 0x3F) | 0x80);
            return new Guid(ToNetworkOrder(guid));
        }

        // Guid.ToByteArray keeps the first three fields little-endian; RFC 4122 hashes them in network order.
        private static byte[] ToNetworkOrder(byte[] b)
        {
            Array.Reverse(b, 0, 4);
            Array.Reverse(b, 4, 2);
            Array.Reverse(b, 6, 2);
            return b;
        }
    }
}
