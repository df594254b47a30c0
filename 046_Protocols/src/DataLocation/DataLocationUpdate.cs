using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace Protocols.DataLocation
{
    /// <summary>
    /// The one store of binding types for the data-location update, a system instance.
    /// </summary>
    [TypeGuid("{C4A7E915-2F6B-4D38-B0E1-9A5D3C8F6B72}")]
    [SystemInterface("Protocols.DataLocation.IDataLocationUpdate")]
    public class DataLocationUpdate : IDataLocationUpdate
    {
        private readonly List<Type> _types = new List<Type>();

        /// <summary>
        /// A type added twice is kept once.
        /// </summary>
        public void AddDeviceBindingType(Type deviceBindingType)
        {
            if (!_types.Contains(deviceBindingType))
            {
                _types.Add(deviceBindingType);
            }
        }
    }
}
