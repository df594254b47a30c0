using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Helpers of the visualisation modes (written from their callers: the manager's look for the
	/// global client manager library; the project's event watcher, which tells the changes of the
	/// clients, after which a manager's visualisations are used in internal mode where none of its
	/// clients needs them downloaded).
	/// </summary>
	internal static class VisualModeHelperUtilities
	{
		/// <summary>
		/// The first of the libraries (display names "Title, version (Company)") that is the given
		/// library in any version: same title and company; bSameVersion tells whether it is that
		/// version too. Null where none is.
		/// </summary>
		public static string FindCorrelatingLibIf(string stLibDisplayName, string[] stLibs, out bool bSameVersion)
		{
			bSameVersion = false;
			if (stLibs == null)
				return null;
			foreach (string stLib in stLibs)
			{
				if (string.Equals(Title(stLib), Title(stLibDisplayName), StringComparison.OrdinalIgnoreCase)
					&& string.Equals(Company(stLib), Company(stLibDisplayName), StringComparison.OrdinalIgnoreCase))
				{
					bSameVersion = string.Equals(stLib.Trim(), stLibDisplayName.Trim(), StringComparison.OrdinalIgnoreCase);
					return stLib;
				}
			}
			return null;
		}

		/// <summary>A client was added below a manager: the manager's mode is worked out again.</summary>
		public static void VisualizationClientAdded(IMetaObjectStub mosClient)
		{
			UpdateMode(mosClient.ProjectHandle, mosClient.ParentObjectGuid, Guid.Empty);
		}

		/// <summary>A client changed (it may now need its visualisations downloaded, or no longer): its manager's mode is worked out again.</summary>
		public static void VisualizationClientModified(IMetaObjectStub mosClient)
		{
			UpdateMode(mosClient.ProjectHandle, mosClient.ParentObjectGuid, Guid.Empty);
		}

		/// <summary>
		/// A client was removed: its manager's mode is worked out again without it, unless it went with an object
		/// above its manager (bRemovedWithAncestor), which took the manager too.
		/// </summary>
		public static void VisualizationClientRemoved(IVisualizationClientObject vco, bool bRemovedWithAncestor)
		{
			if (bRemovedWithAncestor || vco == null || vco.MetaObject == null)
				return;
			UpdateMode(vco.MetaObject.ProjectHandle, vco.MetaObject.ParentObjectGuid, vco.MetaObject.ObjectGuid);
		}

		/// <summary>The project became a library: the modes of all its managers are worked out again.</summary>
		public static void ProjectBecameLibrary(int nProjectHandle)
		{
			foreach (Guid gd in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
				UpdateMode(nProjectHandle, gd, Guid.Empty);
		}

		/// <summary>Whether none of the manager's clients (its sub-objects, but the one left out) needs its visualisations downloaded.</summary>
		public static bool NoClientNeedsDownload(int nProjectHandle, Guid[] gdSubObjects, Guid gdClientLeftOut)
		{
			foreach (Guid gdChild in gdSubObjects)
			{
				if (gdChild == gdClientLeftOut)
					continue;
				IVisualizationClientObject client = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gdChild).Object as IVisualizationClientObject;
				if (client != null && client.RequiresDownloadedVisualization)
					return false;
			}
			return true;
		}

		/// <summary>
		/// The manager's visualisations are used in internal mode (they run in the programming system only)
		/// where none of its clients (but the one left out) needs them downloaded; the manager is changed where
		/// its setting differs. Nothing where the object is no manager (any more).
		/// </summary>
		private static void UpdateMode(int nProjectHandle, Guid gdVisuManager, Guid gdClientLeftOut)
		{
			if (gdVisuManager == Guid.Empty || !APEnvironment.ObjectMgr.ExistsObject(nProjectHandle, gdVisuManager))
				return;
			IMetaObjectStub mosManager = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdVisuManager);
			if (!typeof(VisualManagerObject).IsAssignableFrom(mosManager.ObjectType))
				return;
			bool bInternal = NoClientNeedsDownload(nProjectHandle, mosManager.SubObjectGuids, gdClientLeftOut);
			VisualManagerObject vmo = (VisualManagerObject)APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gdVisuManager).Object;
			if (vmo._ViewSettings == null || vmo._ViewSettings.InternalVisualization == bInternal)
				return;
			IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, gdVisuManager);
			try
			{
				((VisualManagerObject)mo.Object).IsVisualizationUsedInInternalMode = bInternal;
			}
			finally
			{
				APEnvironment.ObjectMgr.SetObject(mo, true, null);
			}
		}

		private static string Title(string stDisplayName)
		{
			int iComma = stDisplayName.IndexOf(',');
			return (iComma < 0 ? stDisplayName : stDisplayName.Substring(0, iComma)).Trim();
		}

		private static string Company(string stDisplayName)
		{
			int iOpen = stDisplayName.LastIndexOf('(');
			int iClose = stDisplayName.LastIndexOf(')');
			return iOpen >= 0 && iClose > iOpen ? stDisplayName.Substring(iOpen + 1, iClose - iOpen - 1).Trim() : string.Empty;
		}
	}
}
