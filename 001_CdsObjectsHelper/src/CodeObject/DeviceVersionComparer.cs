using System;
using System.Collections.Generic;
using System.Globalization;

namespace CodeObject
{
    /// <summary>
    /// Orders device versions ("3.5.10.0") part by part, numbers as numbers; a part that is no
    /// number compares as text, without regard to case, and a missing part comes first.
    /// </summary>
    public class DeviceVersionComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            var xs = (x ?? string.Empty).Split('.');
            var ys = (y ?? string.Empty).Split('.');
            for (int i = 0; i < Math.Max(xs.Length, ys.Length); i++)
            {
                if (i >= xs.Length)
                    return -1;
                if (i >= ys.Length)
                    return 1;
                int result = long.TryParse(xs[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out var xn)
                    && long.TryParse(ys[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out var yn)
                    ? xn.CompareTo(yn)
                    : StringComparer.OrdinalIgnoreCase.Compare(xs[i], ys[i]);
                if (result != 0)
                    return result;
            }

            return 0;
        }
    }
}
