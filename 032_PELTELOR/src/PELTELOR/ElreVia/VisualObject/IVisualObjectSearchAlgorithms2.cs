namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualObjectSearchAlgorithms2 : IVisualObjectSearchAlgorithms
    {
        /// <summary>Finds the visualisation of that name as seen from the project and application; false if there is none.</summary>
        bool FindVisualization(string stVisualization, int nSearchingProjectHandle, System.Guid gdSearchApplication, out int nProjectHandle, out System.Guid gdVisualObject);

        /// <summary>The name of the visualisation as seen from the application (its library's namespace before it where it stands in a library).</summary>
        string GetVisualizationPathWithContext(int iProjectHandle, System.Guid gdVisualization, int iProjectHandleApp, System.Guid gdApp);

        /// <summary>The name of any object as seen from the application.</summary>
        string GetObjectPathWithContext(int iProjectHandle, System.Guid gdObject, int iProjectHandleApp, System.Guid gdApp);
    }
}
