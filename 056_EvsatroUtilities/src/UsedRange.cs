namespace Evsatro.Utilities
{
    using System.Globalization;
    using Resources;
    using Evsatro.Utilities.IecVar;

    /// <summary>
    /// Represents a IEC variable range.
    /// </summary>
    public static class UsedRange
    {
        /// <summary>
        /// Returns the UsedRange initial text.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns>The initial text.</returns>
        public static string CreateText(IecVariableRange range)
        {
            // Both null and zero-count ranges produce the empty text.
            if (range != null && range.Count > 0)
            {
                // A range whose end is not valid shows the invalid-range text instead of start and
                // end.
                if (!range.HasValidEnd)
                {
                    return Strings.UsedRange_InvalidRange;
                }
                else
                {
                    return CreateText(range.Start, range.End);
                }
            }
            else
            {
                return Strings.UsedRange_TextEmpty;
            }
        }

        /// <summary>
        /// Returns the UsedRange initial text.
        /// </summary>
        /// <param name="var">A IEC variable.</param>
        /// <param name="size">The size in bits.</param>
        /// <returns>The initial text.</returns>
        public static string CreateText(IecVariable var, int size)
        {
            return CreateText(new IecVariableRange(var, size));
        }

        /// <summary>
        /// Returns the UsedRange initial text.
        /// </summary>
        /// <param name="iecVarText">IEC variable text.</param>
        /// <param name="address">Address.</param>
        /// <param name="size">The size.</param>
        /// <returns>The initial text.</returns>
        public static string CreateText(string iecVarText, int address, int size)
        {
            // The variable text and address are joined with no separator before parsing, e.g.
            // "%MW" and 10 give "%MW10".
            return CreateText(new IecVariableRange(string.Format(CultureInfo.InvariantCulture, "{0}{1}", iecVarText, address), size));
        }

        /// <summary>
        /// Returns the UsedRange initial text.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        /// <returns>The initial text.</returns>
        public static string CreateText(object start, object end)
        {
            // The localized template receives start then end as {0} and {1}.
            return string.Format(CultureInfo.InvariantCulture, Strings.UsedRange_Text, start, end);
        }

        /// <summary>
        /// Returns the UsedRange empty text.
        /// </summary>
        /// <returns>The Empty text.</returns>
        public static string EmptyText()
        {
            return Strings.UsedRange_TextEmpty;
        }
    }
}
