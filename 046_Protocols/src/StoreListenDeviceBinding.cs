using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace Protocols
{
    /// <summary>
    /// The one store of listen binding types, a system instance.
    /// </summary>
    [TypeGuid("{2E8B4C71-6D3A-4F95-A1C8-7B9E0D5F3A26}")]
    [SystemInterface("Protocols.IStoreListenDeviceBinding")]
    public class StoreListenDeviceBinding : IStoreListenDeviceBinding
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
    }
}
