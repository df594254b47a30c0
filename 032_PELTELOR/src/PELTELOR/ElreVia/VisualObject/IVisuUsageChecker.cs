namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisuUsageChecker
    {
        /// <summary>Whether the visualisation is reached from the client's start visualisation (through frames).</summary>
        bool IsInCallTreeOfStartVisu(IVisualObjectSearchAlgorithms2 searchHelper, string stStartVisu, int nProjectHandleVisuManager,
            System.Guid gdAppl, System.Guid gdVisu, int nProjectHandleVisu, bool bIgnoreLibraries);
    }
}
