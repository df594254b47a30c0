/*
 * Caches lookups for one check run: a lazily created cached visu usage checker, the start
 * visualization per project and manager object, and the set of objects already checked. Entries
 * are never evicted, so they last as long as the instance.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Information that is to be kelp in a cache limited to the scope of one check run.
	/// These are to stateful information solely used for optimization purposes during one check run.
	/// </summary>
	internal class InformationCachedPerCheckRun
	{
		/// <summary>
		/// The checker is created on the first UsageChecker access, not at construction.
		/// </summary>
		private readonly Lazy<IVisuUsageCheckerCached> _usageChecker =
			new Lazy<IVisuUsageCheckerCached>(() => APEnvironment.CreateVisuUsageCheckerCached());

		internal IVisuUsageCheckerCached UsageChecker
		{
			get
			{
				return _usageChecker.Value;
			}
		}

		private Dictionary<ProjectObjectKey, string> _tvStartVisus = new Dictionary<ProjectObjectKey, string>();

		internal string TargetVisuStartVisuOrNull(int projectHandle, Guid visuMgr)
		{
			string startVisu;
			// A cached null is returned too, so a failed lookup is not repeated.
			if (_tvStartVisus.TryGetValue(new ProjectObjectKey(projectHandle, visuMgr), out startVisu)) return startVisu;
			List<IObject> targetVisuList = APEnvironment.ObjectManagerUtilities.GetAllObjects(projectHandle, typeof (ITargetVisualizationObject), visuMgr);
			// Only exactly one target visualization yields a start visu; zero or several leave it
			// null, and that null is cached.
			if(targetVisuList!=null && targetVisuList.Count==1) startVisu = ((ITargetVisualizationObject) targetVisuList[0].MetaObject.Object).ViewSettings.StartVisu;
			_tvStartVisus.Add(new ProjectObjectKey(projectHandle, visuMgr), startVisu);
			return startVisu;
		}

		private HashSet<ProjectObjectKey> _checkedObjects = new HashSet<ProjectObjectKey>();
		internal bool WasAlreadyChecked(IMetaObjectStub mos)
		{
			System.Diagnostics.Debug.Assert(mos != null, "mos != null");
			// Keyed by project handle and object guid, matching the key SetChecked adds from a
			// meta object.
			return _checkedObjects.Contains(new ProjectObjectKey(mos.ProjectHandle, mos.ObjectGuid));
		}
		internal void SetChecked(IMetaObject mo)
		{
			System.Diagnostics.Debug.Assert(mo != null, "mo != null");
			_checkedObjects.Add(new ProjectObjectKey(mo.ProjectHandle, mo.ObjectGuid));
		}
	}
}
