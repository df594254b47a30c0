namespace CodeBase.Mappings
{
    /// <summary>
    /// The address range a mapping takes in its table: mappings of a group in
    /// <see cref="GroupOverlapping"/> may not overlap one of that group (<see cref="Grouping"/>).
    /// </summary>
    public class MapRange
    {
        public int[] Grouping { get; set; }

        /// <summary>
        /// Gets or sets the groups this range may not overlap; when not set, its own groups.
        /// </summary>
        public int[] GroupOverlapping { get; set; }

        public int Index { get; set; }

        public int Size { get; set; }

        public string Range { get; set; }

        /// <summary>
        /// Gets or sets the row of the mapping in its parameter list.
        /// </summary>
        public int RowOffset { get; set; }

        public int MinIndex { get; set; }

        public int MaxIndex { get; set; }
    }

    /// <summary>
    /// A binding whose values take an address range.
    /// </summary>
    public interface IMapRangeable
    {
        MapRange MapRangeInformations { get; }
    }
}
