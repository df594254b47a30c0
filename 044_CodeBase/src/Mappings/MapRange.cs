namespace CodeBase.Mappings
{
    /// <summary>
    /// The address range a mapping row takes in its device's mapping grid: the groups whose
    /// addresses it is compared with, its first address (Index), its size and range text, the row
    /// it stands in, and the lowest and highest address its description allows.
    /// </summary>
    public abstract class MapRange
    {
        public int[] Grouping { get; protected set; }

        /// <summary>Further groups the row must not overlap with; none unless a binding sets them.</summary>
        public int[] GroupOverlapping { get; protected set; } = new int[0];

        public int Index { get; protected set; }

        public int Size { get; protected set; }

        public string Range { get; protected set; }

        public int RowOffset { get; protected set; }

        public int MinIndex { get; protected set; }

        public int MaxIndex { get; protected set; }
    }

    /// <summary>A mapping binding that takes an address range (see <see cref="MapRange"/>).</summary>
    public interface IMapRangeable
    {
        MapRange MapRangeInformations { get; }
    }
}
