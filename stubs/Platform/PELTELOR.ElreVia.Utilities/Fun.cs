// Stand-in for the host platform: small functional helpers on enumerations.
using System.Collections;

namespace PELTELOR.ElreVia.Utilities
{
    public static class Fun
    {
        public static int Count(IEnumerable items)
        {
            int n = 0;
            foreach (object item in items)
                n++;
            return n;
        }

        public static bool IsEmpty(this IEnumerable items)
        {
            foreach (object item in items)
                return false;
            return true;
        }
    }
}
