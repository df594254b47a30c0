namespace PELTELOR.ElreVia.VisuGenerated.VisualElement
{
    public interface IInitializeAssignmentsCollector
    {
    }
}
