// Stand-in for the host platform: combines a text position and its offset into one value.
namespace _3S.ElreVia.Utilities
{
    public static class PositionHelper
    {
        public static long CombinePosition(long position, short positionOffset)
        {
            return ((long)positionOffset << 32) + position;
        }

        public static void SplitPosition(long combined, out long position, out short positionOffset)
        {
            position = combined & 0xFFFFFFFF;
            positionOffset = (short)(combined >> 32);
        }
    }
}
