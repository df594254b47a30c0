/*
 * Verifier attribute that reports every pair of overlapping mapping ranges, one message per pair.
 * Verifier loads the ranges, starts a lazy search for pairs and fills the first message. The
 * caller then calls MoveNext for each further message and reads the message and position
 * properties after each true. MoveNext depends on the enumerator that Verifier creates, so
 * Verifier must run first, and each call replaces the previous message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core.Messages;
using CodeBase.DeviceBinding;

namespace CodeBase.Mappings.Verifiers
{
    /// <summary>
    /// On a device binding: checks that the address ranges of the device's mappings (of the given
    /// binding type) do not overlap within their groups. Each overlap gives a message on the
    /// later mapping's index column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class OverlapIndexVerifierAttribute : Attribute, IDeviceVerifier, IMultipleMessagesVerifier, IPositionable
    {
        private IEnumerator<Tuple<MapRange, MapRange>> _overlaps;

        public OverlapIndexVerifierAttribute(long firstMappingParameterId, short indexColumnOffset, Type mappingBindingType)
        {
            FirstMappingParameterId = firstMappingParameterId;
            IndexColumnOffset = indexColumnOffset;
            MappingBindingType = mappingBindingType;
        }

        public long FirstMappingParameterId { get; }

        public short IndexColumnOffset { get; }

        public Type MappingBindingType { get; }

        public string FullMessage { get; private set; }

        public string ShortMessage { get; private set; }

        public Severity Severity { get; private set; }

        public bool IsDeniedSave { get; private set; }

        public long Position { get; private set; }

        public short PositionOffset { get; private set; }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            var adapter = new DeviceAdapter();
            adapter.AddDeviceBindType(MappingBindingType);
            // Loads every binding of the mapping type from the checked binding's meta object.
            // Empty ranges are dropped because they cannot overlap.
            List<MapRange> ranges = adapter.LoadDevices(deviceBinding.MetaObject).OfType<IMapRangeable>()
                                           .Select(mapping => mapping.MapRangeInformations)
                                           .Where(range => range.Size > 0)
                                           .ToList();
            _overlaps = FindOverlaps(ranges).GetEnumerator();
            // Returns true only when there is no first overlap. On false, the first overlap's
            // message is already set.
            return !MoveNext();
        }

        public bool MoveNext()
        {
            if (!_overlaps.MoveNext())
            {
                return false;
            }

            MapRange earlier = _overlaps.Current.Item1;
            MapRange later = _overlaps.Current.Item2;
            ShortMessage = string.Format(CultureInfo.CurrentCulture, Strings.OverlapIndexVerifier_Overlap, later.Range, earlier.Range);
            FullMessage = ShortMessage;
            Severity = Severity.Error;
            // The message is placed on the later mapping's row, at the index column.
            Position = FirstMappingParameterId + later.RowOffset;
            PositionOffset = IndexColumnOffset;
            return true;
        }

        private static IEnumerable<Tuple<MapRange, MapRange>> FindOverlaps(List<MapRange> ranges)
        {
            // Each range is compared with all the ranges before it in load order, so one range
            // that overlaps two earlier ones gives two messages.
            for (int later = 1; later < ranges.Count; later++)
            {
                for (int earlier = 0; earlier < later; earlier++)
                {
                    if (Overlaps(ranges[earlier], ranges[later]))
                    {
                        yield return Tuple.Create(ranges[earlier], ranges[later]);
                    }
                }
            }
        }

        private static bool Overlaps(MapRange first, MapRange second)
        {
            // Two ranges are in the same group if their groupings share an element, or if either
            // range's GroupOverlapping meets the other's Grouping.
            bool sameGroup = first.Grouping.Intersect(second.Grouping).Any()
                             || second.GroupOverlapping.Intersect(first.Grouping).Any()
                             || first.GroupOverlapping.Intersect(second.Grouping).Any();
            // This is an inclusive interval test. Index 10 with size 4 covers 10..13 and meets
            // index 12 with size 2. It does not meet index 14 with size 2, because 14 > 13.
            return sameGroup && first.Index <= second.Index + second.Size - 1 && second.Index <= first.Index + first.Size - 1;
        }
    }
}
