using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace ImportExport
{
    /// <summary>
    /// The one store of exportable binding types, a system instance.
    /// </summary>
    [TypeGuid("{6a0b3f2e-5c1d-4e8a-9b7f-2d4c6e8a1b35}")]
    [SystemInterface("ImportExport.IStoreExportableDeviceBinding")]
    public class StoreExportableDeviceBinding : IStoreExportableDeviceBinding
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
