namespace PELTELOR.ElreVia.VisualEditor
{
    public interface IVisualElemListNodeItemFactory
    {
    }
}
