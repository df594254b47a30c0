/*
 * Builds a map range from an IEC 104 mapping binding, copying its address, size and range, and
 * reading the address bounds from the metadata of the binding type's ObjectAddress property.
 */
using CodeBase.DeviceBinding;
using CodeBase.Mappings;
using System;
using System.Globalization;

namespace Iec104.Common
{
    public class Iec104AddressMapRange : MapRange
    {
        public Iec104AddressMapRange(IIec104MappingBinding mapping)
        {
            Grouping = new[] { 0, 1, 2, 6, 7, 8, 9, 10, 11, 12, 3, 4, 5 };
            Index = mapping.ObjectAddress;
            Size = mapping.Size;
            Range = mapping.Range;
            // The binding must also implement IDeviceIndexed, otherwise this cast throws.
            RowOffset = ((IDeviceIndexed)mapping).Index;

            var mappingType = mapping.GetType();
            var adapter = new DeviceAdapter(new[] { mappingType });
            var propDescription = adapter.GetPropertyDescription(mappingType, nameof(mapping.ObjectAddress));
            // Invariant culture keeps the parsing of the bounds independent of the current locale.
            MinIndex = Int32.Parse(propDescription.MinValue, CultureInfo.InvariantCulture);
            MaxIndex = Int32.Parse(propDescription.MaxValue, CultureInfo.InvariantCulture);
        }
    }
}
