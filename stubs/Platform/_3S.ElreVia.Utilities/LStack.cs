// Stand-in for the host platform: the stack the host's undo manager keeps its actions in;
// enumerating it yields the top first, and one made from a sequence has the sequence's last item
// on top.
using System.Collections.Generic;

namespace _3S.ElreVia.Utilities
{
    public class LStack<T> : Stack<T>
    {
        public LStack()
        {
        }

        public LStack(IEnumerable<T> collection)
            : base(collection)
        {
        }
    }
}
