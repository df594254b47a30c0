namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualObjectSearchAlgorithms
    {
        /// <summary>Finds the visualisation of that path, searched from the primary project; false if there is none.</summary>
        bool FindVisualization(string stPath, out int iProjectHandle, out System.Guid gdObject);

        /// <summary>Finds the visualisation of that path, searched from the project; false if there is none.</summary>
        bool FindVisualization(string stPath, int iSearchingProjectHandle, out int iProjectHandle, out System.Guid gdObject);

        /// <summary>The path a reference names the visualisation by.</summary>
        string GetVisualizationPath(int iProjectHandle, System.Guid gdVisualization);

        /// <summary>The path a reference names the visualisation by, as seen from the application.</summary>
        string GetVisualizationPath(int iProjectHandle, System.Guid gdVisualization, int iProjectHandleApp, System.Guid gdApp);

        /// <summary>The name the project is known by as a library; empty for the primary project.</summary>
        string GetLibraryDisplayName(int iProjectHandle);
    }
}
