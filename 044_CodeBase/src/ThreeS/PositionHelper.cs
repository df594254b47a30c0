namespace CodeBase.ThreeS.Utilities
{
    /// <summary>
    /// Splits a position the host combined from a text position and its offset.
    /// </summary>
    public class PositionHelper
    {
        public void SplitPosition(long position, out long offset, out short positionOffset)
        {
            _3S.ElreVia.Utilities.PositionHelper.SplitPosition(position, out offset, out positionOffset);
        }
    }
}
