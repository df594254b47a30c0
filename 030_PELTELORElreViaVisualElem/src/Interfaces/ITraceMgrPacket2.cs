namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A trace packet that keeps a runtime buffer for some more milliseconds.</summary>
    public interface ITraceMgrPacket2 : ITraceMgrPacket
    {
        uint AdditionalRuntimeBufferForNMilliseconds { get; set; }
    }
}
