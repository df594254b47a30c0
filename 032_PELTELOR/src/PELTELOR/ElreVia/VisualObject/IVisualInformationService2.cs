namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualInformationService2 : IVisualInformationService
    {
    }
}
