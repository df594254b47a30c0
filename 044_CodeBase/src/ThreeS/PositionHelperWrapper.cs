namespace CodeBase.ThreeS.Utilities
{
    /// <summary>
    /// Holds the position helper the program set up, for the code that splits text positions.
    /// </summary>
    public static class PositionHelperWrapper
    {
        private static PositionHelper positionHelper;

        public static void SetPositionHelper(PositionHelper helper)
        {
            positionHelper = helper;
        }

        public static void SplitPosition(long position, out long offset, out short positionOffset)
        {
            positionHelper.SplitPosition(position, out offset, out positionOffset);
        }
    }
}
