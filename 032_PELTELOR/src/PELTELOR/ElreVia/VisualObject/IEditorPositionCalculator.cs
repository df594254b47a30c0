namespace PELTELOR.ElreVia.VisualObject
{
    public interface IEditorPositionCalculator
    {
    }
}
