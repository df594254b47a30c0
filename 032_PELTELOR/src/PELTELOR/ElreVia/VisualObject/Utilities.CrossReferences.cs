using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
	internal static partial class Utilities
	{
		/// <summary>
		/// The first object of the type directly below the parent, or null. Written from its callers (the
		/// cross reference provider's start visualisation of the target visualisation).
		/// </summary>
		public static T FindFirstChildObject<T>(int nProjectHandle, Guid parentGuid) where T : class
		{
			IMetaObjectStub mos = FindFirstChildObjectStub<T>(nProjectHandle, parentGuid);
			return mos == null ? null : APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, mos.ObjectGuid).Object as T;
		}

		/// <summary>Whether a visualisation manager stands below the application (the cross reference provider's form).</summary>
		public static bool IsApplicationWithVisuManager(int nProjectHandle, Guid gdApplication)
		{
			VisualManagerObject vmo;
			return IsApplicationWithVisuManager(nProjectHandle, gdApplication, out vmo);
		}
	}
}
