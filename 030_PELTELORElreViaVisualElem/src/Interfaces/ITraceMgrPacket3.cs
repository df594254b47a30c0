namespace PELTELOR.ElreVia.VisualElem
{
    public interface ITraceMgrPacket3
    {
    }
}
