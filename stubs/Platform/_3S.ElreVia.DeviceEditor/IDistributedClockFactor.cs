// Stand-in for the host platform: a factor of the distributed clock cycle (a positive factor
// multiplies the cycle, a negative one divides it) and the text shown for it.
using System;

namespace _3S.ElreVia.DeviceEditor
{
    public class IDistributedClockFactor : IComparable
    {
        public IDistributedClockFactor(int nFactor, string stText)
        {
            Factor = nFactor;
            Text = stText;
        }

        public int Factor { get; }

        public string Text { get; }

        /// <summary>Ordered by the size of the cycle it gives: divisions first, then multiplications.</summary>
        public int CompareTo(object obj)
        {
            var other = (IDistributedClockFactor)obj;
            return Value().CompareTo(other.Value());
        }

        public override bool Equals(object obj)
        {
            return obj is IDistributedClockFactor other && other.Factor == Factor;
        }

        public override int GetHashCode()
        {
            return Factor;
        }

        public override string ToString()
        {
            return Text;
        }

        private double Value()
        {
            return Factor < 0 ? 1.0 / -Factor : Factor;
        }
    }
}
