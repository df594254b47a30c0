namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The value of a trace or trend element's trace member: the element's trace packet.</summary>
    public interface ITraceMgrPacketContainer
    {
        /// <summary>The element's trace packet (the editor's trace configuration puts a new one in).</summary>
        ITraceMgrPacket Packet { get; set; }
    }

    /// <summary>The trace configuration of a trace or trend element and how it is shown.</summary>
    public interface ITraceMgrPacket
    {
        string PacketName { get; set; }

        uint BufferEntries { get; }

        /// <summary>The size of each variable's recording buffer, in entries.</summary>
        uint BufferPerVariable { get; }

        IAppearanceSettings Appearance { get; }

        ITraceMgrVariable[] Variables { get; set; }

        string Comment { get; set; }

        string TaskName { get; set; }

        string TriggerVariable { get; set; }

        string TriggerLevel { get; set; }

        TriggerEdge TriggerEdge { get; set; }

        uint PostTriggerSamples { get; set; }

        string Condition { get; set; }

        uint EveryNCycles { get; set; }

        PacketFlags PacketFlags { get; set; }
    }

    /// <summary>How a trace is shown: its diagram.</summary>
    public interface IAppearanceSettings
    {
        IDiagramSettings Diagram { get; }

        IAxisSettings TimeAxis { get; }

        IAxisSettings YAxisCommon { get; }
    }

    /// <summary>The settings of a trace's diagram.</summary>
    public interface IDiagramSettings
    {
        /// <summary>The background color (before style colors).</summary>
        System.Drawing.Color BgColor { get; }

        /// <summary>The Y axes beside the common one (none for a diagram of one axis).</summary>
        IAxisSettings[] AdditionalYAxes { get; }
    }
}
