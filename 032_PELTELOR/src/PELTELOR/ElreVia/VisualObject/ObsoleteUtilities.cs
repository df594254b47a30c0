using System;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Helpers of the older code generation paths (written from their callers: the manager's
	/// constraint checks).
	/// </summary>
	internal static class ObsoleteUtilities
	{
		/// <summary>
		/// The most elements the visualization draws at once: each element of it (nested ones
		/// included) and, where bWithReferencedVisualizations, for a frame the largest count among
		/// its screens, counted by the element counter with the given search algorithms (or a
		/// caching helper where none are given).
		/// </summary>
		public static int CalculateMaximalElementCountInObject(IVisualObject visualObject, int nProjectHandle, IVisualObjectSearchAlgorithms2 optSearchAlgorithms, bool bWithReferencedVisualizations)
		{
			if (visualObject == null)
				throw new ArgumentNullException("visualObject");
			FlatVisualElementList elements = new FlatVisualElementList(visualObject.VisualElemList);
			if (!bWithReferencedVisualizations)
				return elements.Count;

			ElementCountUtilities counter = new ElementCountUtilities();
			counter.Initialize(optSearchAlgorithms ?? APEnvironment.CreateCachingVisualizationAlgorithmHelper());
			Guid gdApplication = Utilities.GetApplicationGuid(nProjectHandle, visualObject.MetaObject.ObjectGuid);
			int iCount = 0;
			// A container counts its nested elements itself, so only top-level elements are counted here.
			for (int nEntry = 0; nEntry < visualObject.VisualElemList.Count; nEntry++)
				iCount += counter.CalculateMaximalElementCountInElement(visualObject.VisualElemList[nEntry], nProjectHandle, gdApplication);
			return iCount;
		}
	}
}
