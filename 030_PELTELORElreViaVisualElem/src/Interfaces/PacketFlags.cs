namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The switches of a trace packet: the trigger is armed, the time stamps are in microseconds.</summary>
    [System.Flags]
    public enum PacketFlags : uint
    {
        None = 0,
        TriggerActivated = 0x1,
        Microseconds = 0x2
    }
}
