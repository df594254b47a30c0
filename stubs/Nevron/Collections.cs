// Stand-in for the diagram library (Nevron.Collections): its untyped list.
using System.Collections;

namespace Nevron.Collections
{
    [System.Serializable]
    public class NList : ArrayList
    {
        public NList()
        {
        }

        public NList(ICollection items) : base(items)
        {
        }
    }
}
