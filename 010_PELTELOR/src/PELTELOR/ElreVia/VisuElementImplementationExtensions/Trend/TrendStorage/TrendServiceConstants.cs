/*
 * Holds the fixed numbers of a trend storage protocol: one command group, two commands (a min/max
 * timestamp query and a trend data read), and the tag and subtag numbers for the fields of their
 * queries and replies. Everything here is a compile-time constant; nothing in this class builds or
 * parses messages.
 */
namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trend.TrendStorage
{
#warning See TrendServiceDescription document for details
    internal static class TrendServiceConstants
    {
        // Group numbers
        internal const ushort COMMAND_GROUP_TREND_STORAGE = (30);

        // Command and reply numbers in group DG_TREND_STORAGE
        // Page 3. Query
        internal const ushort COMMAND_GET_MINMAX_TIMESTAMPS = (131);

        // Page 6. Read trend data
        internal const ushort COMMAND_READ_TREND_DATA = (132);

        // Tags
        // Query
        internal const ushort TAG_APPLICATION_NAME = 1;
        internal const ushort TAG_PACKET_NAME = 2;
        internal const ushort TAG_TIMESTAMPS = 3;
        internal const ushort TAG_VARIABLES = 4;

        // Reply
        // Page 3 Query
        internal const ushort TAG_GET_MINMAX_TIMESTAMPS_REPLY = (131);
        /// <summary>
        /// Reply tags reuse values from the query tags, such as 1 for both the error and the
        /// application name, so a tag's meaning depends on which message it is read from.
        /// </summary>
        internal const ushort TAG_ERROR = 1;
        internal const ushort TAG_GET_MINMAX_TIMESTAMPS = 2;
        internal const ushort TAG_COUNT_VARIABLES = 3;

        // Page 6 Get trend data
        internal const ushort TAG_READ_TREND_DATA_VARIABLES = 133;
        internal const ushort TAG_RELEVANT_VARIABLES = 134;
        internal const ushort SUBT_READ_TREND_DATA_VARIABLE = 5;
        internal const ushort TAG_READ_TREND_DATA_TIMESTAMPS = 6;
        internal const ushort TAG_READ_TREND_DATA_DATA = 7;
        internal const ushort SUBT_RELEVANT_VARIABLE = 8;
        internal const ushort TAG_READ_TREND_DATA_VALIDITY = 9;
        internal const ushort TAG_READ_TREND_DATA_PACKET = 10;
        internal const ushort SUBT_VARIABLE_DESCRIPTION = 9;
        internal const ushort SUBT_LINE_PROPERTIES = 11;
    }
}
