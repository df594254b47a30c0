namespace PELTELOR.ElreVia.VisualElem
{
    public interface ITraceMgrVariable
    {
    }
}
