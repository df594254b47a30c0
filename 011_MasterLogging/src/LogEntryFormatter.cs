/*
 * Formats one entry as a single line: four spaces of indent per level, the time, the tag padded to
 * 30 characters, and the properties as name: value pairs. The invariant culture is used
 * throughout, so the output doesn't depend on the machine's locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using NetExtensions;

namespace MasterLogging
{
    public class LogEntryFormatter : IEntryFormatter
    {
        public LogEntryFormatter()
        {
            this.margins = new Dictionary<int, string>();
        }

        public string FormatEntry(int level, DateTime timeStamp, string tag, IEnumerable<LogProperty> properties)
        {
            // Margin is taken from margins by level or built as level * 4 spaces, e.g. level 2
            // gives 8 spaces and level 0 none.
            var margin = this.margins!.GetValueOrCreate(level, () => new string(' ', level * 4));
            var culture = CultureInfo.InvariantCulture;
            var builder = new StringBuilder();
            builder.Append(margin);
            // Example: time 14:05:09.123 and tag load give "- 14:05:09,123 | load" with the tag
            // left-aligned in 30 characters, then " | "; longer tags are not cut.
            builder.AppendFormat(culture, "- {0} | {1,-30} | ", timeStamp.ToString(TimeFormat, culture), tag);
            this.AddProperties(builder, properties);
            return builder.ToString();
        }

        /// <summary>
        /// Pairs are separated by ", " with nothing before the first, e.g. count 3 and name x give
        /// count: 3, name: "x".
        /// </summary>
        public void AddProperties(StringBuilder builder, IEnumerable<LogProperty> properties)
        {
            var index = 0;
            foreach (var property in properties)
            {
                if (index++ > 0)
                {
                    _ = builder.Append(", ");
                }
                _ = builder.Append(property.Name);
                _ = builder.Append(": ");
                this.AddValue(builder, property);
            }
        }

        public void AddValue(StringBuilder builder, LogProperty property)
        {
            var culture = CultureInfo.InvariantCulture;

            // Strings and string arrays are quoted. A DateTime named start_at uses the time
            // format. Floats and doubles get three decimals with group separators, so 1234.5 gives
            // 1,234.500. Every other value, including other DateTime properties, falls through to
            // StringBuilder.Append(object).
            switch (property.Value)
            {
                case string value:
                    builder.AppendFormat(culture, "\"{0}\"", value);
                    return;

                case string[] values:
                    builder.Append("[");
                    var index = 0;
                    foreach (var item in values)
                    {
                        if (index++ > 0)
                        {
                            builder.Append(", ");
                        }
                        builder.AppendFormat(culture, "\"{0}\"", item);
                    }
                    builder.Append("]");
                    return;

                case DateTime value:
                    if (property.Name == "start_at")
                    {
                        builder.AppendFormat(culture, StartAtFormat, value);
                        return;
                    }
                    break;

                case float value:
                    builder.Append(value.ToString("N3", culture));
                    return;

                case double value:
                    builder.Append(value.ToString("N3", culture));
                    return;
            }
            builder.Append(property.Value);
        }

        /// <summary>
        /// Comma before the milliseconds, e.g. 09:15:02,045.
        /// </summary>
        public const string TimeFormat = "HH:mm:ss,fff";
        private const string StartAtFormat = "\"{0:HH:mm:ss,fff}\"";

        private readonly Dictionary<int, string> margins;
    }
}
