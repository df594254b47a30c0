// Stand-in for the host platform: a source position packs the line id and the offset within the line, the offset
// in the low 16 bits.
namespace PELTELOR.ElreVia.Utilities
{
    public static class PositionHelper
    {
        public static void SplitPosition(long lCombined, out long lPosition, out short sOffset)
        {
            lPosition = lCombined >> 16;
            sOffset = (short)(lCombined & 0xFFFF);
        }

        public static long CombinePosition(long lPosition, short sOffset)
        {
            return (lPosition << 16) | (ushort)sOffset;
        }
    }
}
