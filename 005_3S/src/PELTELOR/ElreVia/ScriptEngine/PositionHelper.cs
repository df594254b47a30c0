namespace PELTELOR.ElreVia.ScriptEngine
{
    /// <summary>
    /// A message position packs a line number (upper bits) and an offset in the line (lower 16
    /// bits). A negative position means no position and has no offset.
    /// </summary>
    internal static class PositionHelper
    {
        public static void SplitPosition(long lPosition, out long lLine, out short sOffset)
        {
            if (lPosition < 0)
            {
                lLine = lPosition;
                sOffset = 0;
                return;
            }
            lLine = lPosition >> 16;
            sOffset = (short)(lPosition & 0xFFFF);
        }
    }
}
