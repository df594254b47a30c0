namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// A verifier message that points at a parameter list entry (its parameter and column).
    /// </summary>
    public interface IPositionable
    {
        long Position { get; }

        short PositionOffset { get; }
    }
}
