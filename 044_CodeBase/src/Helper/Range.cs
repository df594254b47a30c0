namespace CodeBase.Helper
{
    /// <summary>
    /// A closed range of accepted numbers.
    /// </summary>
    public class Range
    {
        public Range(long minimumValue, long maximumValue)
        {
            MinimumValue = minimumValue;
            MaximumValue = maximumValue;
        }

        public long MinimumValue { get; }

        public long MaximumValue { get; }
    }
}
