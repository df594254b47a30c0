using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
	internal static partial class Utilities
	{
		/// <summary>The first object directly below the parent whose type is a T, or null.</summary>
		public static IMetaObjectStub FindFirstChildObjectStub<T>(int nProjectHandle, Guid parentGuid)
		{
			IMetaObject moParent = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, parentGuid);
			foreach (Guid gdChild in moParent.SubObjectGuids)
			{
				IMetaObjectStub mosChild = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdChild);
				if (typeof(T).IsAssignableFrom(mosChild.ObjectType))
					return mosChild;
			}
			return null;
		}
	}
}
