using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextList;

namespace PELTELOR.ElreVia.VisualObject
{
	internal static partial class Utilities
	{
		/// <summary>The objects of the project that are of the type.</summary>
		public static IMetaObjectStub[] FindObjectsByType(int nProjectHandle, Type objectType)
		{
			return FindObjectsByType(nProjectHandle, objectType, Guid.Empty);
		}

		/// <summary>The objects of the project that are of the type and stand below the object (Guid.Empty: anywhere).</summary>
		public static IMetaObjectStub[] FindObjectsByType(int nProjectHandle, Type objectType, Guid gdBelow)
		{
			List<IMetaObjectStub> found = new List<IMetaObjectStub>();
			foreach (Guid gdObject in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
			{
				IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdObject);
				if (objectType.IsAssignableFrom(mos.ObjectType) && (gdBelow == Guid.Empty || IsBelow(mos, gdBelow)))
					found.Add(mos);
			}
			return found.ToArray();
		}

		/// <summary>The text list the path names, in the project or a library.</summary>
		public static bool FindTextlistInProjectAndLibraryByPath(string stPath, int nProjectHandle, Guid gdApplication, LibraryInfoCache libCache, bool bAllApplications, out int nFoundProjectHandle, out Guid gdFound)
		{
			return ObjectUtils.FindObject<ITextListObject2>(stPath, nProjectHandle, gdApplication, libCache, bAllApplications, out nFoundProjectHandle, out gdFound);
		}

		/// <summary>The text list container (of a text list enumeration) the path names, in the project or a library.</summary>
		public static bool FindTextListObjectContainerInProjectAndLibraryByPath(string stPath, int nProjectHandle, Guid gdApplication, LibraryInfoCache libCache, bool bAllApplications, out int nFoundProjectHandle, out Guid gdFound)
		{
			return ObjectUtils.FindObject<ITextListObjectContainer>(stPath, nProjectHandle, gdApplication, libCache, bAllApplications, out nFoundProjectHandle, out gdFound);
		}

		private static bool IsBelow(IMetaObjectStub mos, Guid gdAncestor)
		{
			for (Guid gdParent = mos.ParentObjectGuid; gdParent != Guid.Empty; gdParent = APEnvironment.ObjectMgr.GetMetaObjectStub(mos.ProjectHandle, gdParent).ParentObjectGuid)
				if (gdParent == gdAncestor)
					return true;
			return false;
		}
	}
}
