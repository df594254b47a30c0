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

		/// <summary>The device the object stands below (the nearest one up the tree), or null.</summary>
		public static IMetaObjectStub GetParentDeviceObjectStub(int nProjectHandle, Guid objectGuid)
		{
			Guid gdParent = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid).ParentObjectGuid;
			while (gdParent != Guid.Empty)
			{
				IMetaObjectStub mosParent = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdParent);
				if (typeof(PELTELOR.ElreVia.DeviceObject.IDeviceObject).IsAssignableFrom(mosParent.ObjectType))
					return mosParent;
				gdParent = mosParent.ParentObjectGuid;
			}
			return null;
		}
	}
}
