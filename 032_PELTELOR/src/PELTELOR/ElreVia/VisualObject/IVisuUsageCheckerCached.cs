using System;

namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisuUsageCheckerCached
    {
        /// <summary>Whether the visualization is reached from the start visualization of the visualization manager's client.</summary>
        bool IsInCallTreeOfStartVisu(string stStartVisu, int nProjectHandleVisuManager, Guid gdAppl, Guid gdVisu, int nProjectHandleVisu, bool bIgnoreLibraries);
    }
}
