using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Brings the visualisations of a project imported into the primary one in line with it (written from its caller,
	/// the project event watcher): as with a visualisation added, its application gets a visualisation manager where
	/// it has none, and its elements are told the visualisation they stand in.
	/// </summary>
	internal class VisuProjectImportUpdater
	{
		private readonly int _nProjectHandle;
		private readonly List<Guid> _visualizations = new List<Guid>();

		public VisuProjectImportUpdater(int nProjectHandle)
		{
			_nProjectHandle = nProjectHandle;
		}

		public void AddVisualization(Guid gdVisualization)
		{
			_visualizations.Add(gdVisualization);
		}

		public void ExecuteUpdates()
		{
			foreach (Guid gdVisualization in _visualizations)
			{
				new VisuTaskUpdater(_nProjectHandle, gdVisualization).AddVisualManagerIfNeeded();
				IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToModify(_nProjectHandle, gdVisualization);
				try
				{
					IVisualObject6 vo = mo.Object as IVisualObject6;
					if (vo != null)
					{
						foreach (IVisualElem elem in vo.GetVisualElems(EVisualElemType.All))
							elem.OwningObjectGuid = gdVisualization;
					}
				}
				finally
				{
					APEnvironment.ObjectMgr.SetObject(mo, true);
				}
			}
		}
	}
}
