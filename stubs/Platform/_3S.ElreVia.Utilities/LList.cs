// Stand-in for the host platform: the host's list class.
using System.Collections.Generic;

namespace _3S.ElreVia.Utilities
{
    public class LList<T> : List<T>
    {
    }
}
