// Stand-in for the host platform: the storage version a persisted member was introduced with.
using System;

namespace _3S.ElreVia.Core.Objects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class StorageVersionAttribute : Attribute
    {
        public StorageVersionAttribute(string version)
        {
            Version = version;
        }

        public string Version { get; }
    }
}
