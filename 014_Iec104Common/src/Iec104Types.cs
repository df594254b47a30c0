using System.Collections.Generic;
using System.Linq;

namespace Iec104.Common
{
    /// <summary>
    /// The IEC 104 object types of the mapping grid, by their number (0 to 14); the address range
    /// groups rows by them.
    /// </summary>
    public static class Iec104Types
    {
        public static IReadOnlyList<int> AllTypes { get; } = Enumerable.Range(0, 15).ToArray();
    }
}
