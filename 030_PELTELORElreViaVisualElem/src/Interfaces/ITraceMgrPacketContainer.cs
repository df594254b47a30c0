namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The value of a trace or trend element's trace member: the element's trace packet.</summary>
    public interface ITraceMgrPacketContainer
    {
        ITraceMgrPacket Packet { get; }
    }

    /// <summary>The trace configuration of a trace or trend element and how it is shown.</summary>
    public interface ITraceMgrPacket
    {
        IAppearanceSettings Appearance { get; }

        string PacketName { get; }

        string TaskName { get; }

        string Comment { get; }

        ITraceMgrVariable[] Variables { get; }

        uint BufferEntries { get; }

        /// <summary>The size of each variable's recording buffer, in entries.</summary>
        uint BufferPerVariable { get; }

        uint EveryNCycles { get; }

        uint PacketFlags { get; }

        /// <summary>The variable whose change triggers the recording, or empty.</summary>
        string TriggerVariable { get; }

        string TriggerLevel { get; }

        /// <summary>The runtime's trigger edge.</summary>
        int TriggerEdge { get; }

        uint PostTriggerSamples { get; }

        /// <summary>The condition that enables the recording, or empty.</summary>
        string Condition { get; }
    }

    /// <summary>How a trace is shown: its diagram and its axes.</summary>
    public interface IAppearanceSettings
    {
        IDiagramSettings Diagram { get; }

        IAxisSettings TimeAxis { get; }

        /// <summary>The Y axis the variables share.</summary>
        IAxisSettings YAxisCommon { get; }
    }

    /// <summary>The settings of a trace's diagram.</summary>
    public interface IDiagramSettings
    {
        /// <summary>The background color (before style colors).</summary>
        System.Drawing.Color BgColor { get; }
    }

    /// <summary>A diagram whose background may be left unfilled.</summary>
    public interface IDiagramSettings2 : IDiagramSettings
    {
        bool UseBgColor { get; }
    }

    /// <summary>A diagram whose background color may be an entry of the visualisation's style.</summary>
    public interface IDiagramSettings3 : IDiagramSettings2
    {
        INamedStyleColor BgStyleColor { get; }
    }

    /// <summary>A diagram with further Y axes and a background drawn as chosen.</summary>
    public interface IDiagramSettings4 : IDiagramSettings3
    {
        IAxisSettings[] AdditionalYAxes { get; }

        EDiagramBackground DrawBackground { get; }
    }

    /// <summary>
    /// When a trace diagram's background is drawn; the names are the runtime enum's literals.
    /// </summary>
    public enum EDiagramBackground
    {
        None,
        Yellow,
        WhenNotTriggered
    }
}
