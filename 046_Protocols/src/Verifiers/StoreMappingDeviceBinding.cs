using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace Protocols.Verifiers
{
    /// <summary>
    /// The one store of mapping binding types, a system instance.
    /// </summary>
    [TypeGuid("{8F1D2A64-3B7C-4E09-9D5A-C6E2B4F71A83}")]
    [SystemInterface("Protocols.Verifiers.IStoreMappingDeviceBinding")]
    public class StoreMappingDeviceBinding : IStoreMappingDeviceBinding
    {
        private readonly List<Type> _types = new List<Type>();

        /// <summary>
        /// A type added twice is kept once.
        /// </summary>
        public void Add(Type deviceBindingType)
        {
            if (!_types.Contains(deviceBindingType))
            {
                _types.Add(deviceBindingType);
            }
        }

        public IEnumerable<Type> GetTypes()
        {
            return _types.ToArray();
        }
    }
}
