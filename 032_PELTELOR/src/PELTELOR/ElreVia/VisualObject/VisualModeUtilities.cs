using System;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Written from its callers (the visualisation manager, the visualisation object, the
	/// collector and the project event watcher): the mode an application's visualisations are
	/// used in.
	/// </summary>
	internal static class VisualModeUtilities
	{
		/// <summary>
		/// Whether the visualisations of the object's application are used in internal mode, as the
		/// object tree gives it: the application's visualisation manager (the object itself where it
		/// is the manager) has no client that needs them downloaded; false where the application has
		/// no manager.
		/// </summary>
		public static bool IsVisualizationUsedInInternalMode(IMetaObject mo)
		{
			if (mo == null)
				return false;
			return IsVisualizationUsedInInternalMode(APEnvironment.ObjectMgr.GetMetaObjectStub(mo.ProjectHandle, mo.ObjectGuid));
		}

		public static bool IsVisualizationUsedInInternalMode(IMetaObjectStub mos)
		{
			if (mos == null)
				return false;
			VisualManagerObject vmo;
			if (typeof(VisualManagerObject).IsAssignableFrom(mos.ObjectType))
			{
				vmo = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid).Object as VisualManagerObject;
			}
			else
			{
				Guid gdApplication = typeof(IApplicationObject).IsAssignableFrom(mos.ObjectType) ? mos.ObjectGuid : Common.GetApplicationGuid(mos);
				if (gdApplication == Guid.Empty)
					return false;
				vmo = Utilities.FindAccordingVisualManager(mos.ProjectHandle, gdApplication) as VisualManagerObject;
			}
			return vmo != null && VisualModeHelperUtilities.NoClientNeedsDownload(vmo.MetaObject.ProjectHandle, vmo.MetaObject.SubObjectGuids, Guid.Empty);
		}

		/// <summary>The ways the application's visualisations are shown; None for no application.</summary>
		public static DisplayVariantFlags GetDisplayVariants(int nProjectHandle, Guid gdApplication)
		{
			if (gdApplication == Guid.Empty)
				return DisplayVariantFlags.None;
			IMetaObjectStub mosApplication = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdApplication);
			return IsVisualizationUsedInInternalMode(mosApplication) ? DisplayVariantFlags.Internal : DisplayVariantFlags.None;
		}
	}
}
