namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A trace packet that keeps a runtime buffer for some more milliseconds.</summary>
    public interface ITraceMgrPacket2 : ITraceMgrPacket
    {
        uint AdditionalRuntimeBufferForNMilliseconds { get; set; }
    }

    /// <summary>A diagram that may be drawn on its background color.</summary>
    public interface IDiagramSettings2 : IDiagramSettings
    {
        bool UseBgColor { get; set; }
    }

    /// <summary>A diagram whose background is drawn as its setting says.</summary>
    public interface IDiagramSettings4 : IDiagramSettings
    {
        EDiagramBackground DrawBackground { get; set; }
    }

    /// <summary>When a diagram's background is drawn.</summary>
    public enum EDiagramBackground
    {
        None,
        Yellow,
        WhenNotTriggered
    }

    /// <summary>The edge of the trigger variable that starts a trace recording.</summary>
    public enum TriggerEdge
    {
    }

    /// <summary>The content provider of a trace packet's compare tree: the packet of an object.</summary>
    public interface ITraceMgrPacketDiffGenericContentProvider : PELTELOR.ElreVia.ProjectCompare.IDiffGenericContentProviderBase
    {
        ITraceMgrPacket GetPacket(PELTELOR.ElreVia.Core.Objects.IObject obj);
    }
}
