namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The content provider of a trace packet's compare tree: the packet of an object.</summary>
    public interface ITraceMgrPacketDiffGenericContentProvider : PELTELOR.ElreVia.ProjectCompare.IDiffGenericContentProviderBase
    {
        ITraceMgrPacket GetPacket(PELTELOR.ElreVia.Core.Objects.IObject obj);
    }
}
