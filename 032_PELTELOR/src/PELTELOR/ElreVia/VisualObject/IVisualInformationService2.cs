namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualInformationService2 : IVisualInformationService
    {
        /// <summary>The ways the application's visualisations are shown.</summary>
        EDisplayVariant GetCurrentDisplayVariants(int nProjectHandle, System.Guid gdApplication);
    }
}
