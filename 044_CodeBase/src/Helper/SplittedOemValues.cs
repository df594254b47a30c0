using System;
using System.Collections.Generic;
using System.Globalization;

namespace CodeBase.Helper
{
    /// <summary>
    /// The accepted values of a customized value, split from their text: single values and
    /// ranges ("min..max") separated by ';'. A single value alone is fixed (read-only).
    /// </summary>
    public class SplittedOemValues
    {
        public SplittedOemValues(string values)
        {
            var singles = new List<string>();
            var ranges = new List<Range>();
            foreach (var item in (values ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var bounds = item.Split(new[] { ".." }, StringSplitOptions.None);
                if (bounds.Length == 2)
                {
                    ranges.Add(new Range(long.Parse(bounds[0], CultureInfo.InvariantCulture), long.Parse(bounds[1], CultureInfo.InvariantCulture)));
                }
                else
                {
                    singles.Add(item.Trim());
                }
            }

            Values = singles.ToArray();
            Ranges = ranges.ToArray();
        }

        public string[] Values { get; }

        public Range[] Ranges { get; }

        public bool IsReadOnly
        {
            get { return Values.Length == 1 && Ranges.Length == 0; }
        }
    }
}
