// Stand-in for the host platform: an edit control's position offset packs two numbers (such as the start and
// the length of a text range) into one long, the first in the high 32 bits.
namespace PELTELOR.ElreVia.Controls.Controls
{
    public static class ControlPositionHelper
    {
        public static long CombinePosition(int nHigh, int nLow)
        {
            return ((long)nHigh << 32) | (uint)nLow;
        }

        public static void SplitPosition(long lCombined, out int nHigh, out int nLow)
        {
            nHigh = (int)(lCombined >> 32);
            nLow = (int)(lCombined & 0xFFFFFFFF);
        }
    }
}
