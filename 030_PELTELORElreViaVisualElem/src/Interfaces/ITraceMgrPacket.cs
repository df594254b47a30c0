namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The configuration of a trace element: its variables, recording and appearance.</summary>
    public interface ITraceMgrPacket
    {
    }
}
