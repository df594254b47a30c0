/*
 * Wraps AP.Deps.ObjectMgr to list a project's objects as stubs, filter them by object type, load
 * them for reading and create new ones through a factory. The enumerating methods are lazy
 * iterators chained in order: GetAllObjectsAsStub feeds FindAllObjectsAsStub, which feeds
 * FindAllObjects, which FindObject stops after its first result. Because of this, nothing past
 * that first match is loaded. CreateAndAddObjectToProject creates the object, adds it, then
 * notifies the factory in that order, and returns the object as read back from the manager.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace Veltebex.PIDControl
{
public static class ObjectMgrHelper
{
    [Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
    public static IEnumerable<IMetaObjectStub> GetAllObjectsAsStub(int projectHandle)
	{
		// Yields null for a listed GUID whose object no longer exists, so there is one entry per
		// GUID and consumers must test for null.
		foreach (Guid objectGuid in AP.Deps.ObjectMgr.GetAllObjects(projectHandle))
			yield return AP.Deps.ObjectMgr.ExistsObject(projectHandle, objectGuid) ? AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid) : null;
	}

    [Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
	public static IEnumerable<IMetaObjectStub> FindAllObjectsAsStub<T>(int projectHandle) where T : IObject
	{
		// Null stubs from the enumeration are skipped before ObjectType is read.
		foreach (IMetaObjectStub mos in GetAllObjectsAsStub(projectHandle))
			if (mos != null && typeof(T).IsAssignableFrom(mos.ObjectType))
				yield return mos;
	}

    [Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
    public static IEnumerable<T> FindAllObjects<T>(int projectHandle, Predicate<T> match) where T : IObject
	{
		// A null predicate is replaced by one that accepts every object.
		match = match ?? delegate(T matchDummy) { return true; };
		foreach (IMetaObjectStub mos in FindAllObjectsAsStub<T>(projectHandle))
		{
			// Every stub that passes the type filter is loaded with GetObjectToRead before the
			// predicate sees it.
			T obj = (T)GetMetaObject(mos).Object;
			if (match(obj))
				yield return obj;
		}
	}

    [Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
	public static IMetaObjectStub GetSingleObject<T>(int projectHandle) where T : class
	{
		Type tofind = typeof(T);

		// Returns the first existing object assignable to T, in GetAllObjects order, or null if
		// there is none; later matches are never looked at.
		foreach (Guid objectGuid in AP.Deps.ObjectMgr.GetAllObjects(projectHandle))
		{
			if (AP.Deps.ObjectMgr.ExistsObject(projectHandle, objectGuid))
			{
				IMetaObjectStub mos = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
				if (tofind.IsAssignableFrom(mos.ObjectType))
					return mos;
			}
		}

		return null;
	}

    [Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
	public static IMetaObject GetMetaObject(IMetaObjectStub mos)
	{
		// Opens the object for reading only.
		return AP.Deps.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
	}

    [Obsolete("MULTI-TARGET.")]
    public static IObject CreateAndAddObjectToProject(Guid   factoryId
                                                     ,string[] objectParams
                                                     ,int    projectHandle
                                                     ,Guid   parentId   // pass Guid.Empty for ProjectObject
                                                     ,string objName
                                                     )
    {
        // If the component manager returns no factory for factoryId, nothing is added and null is
        // returned.
        IObjectFactory factory = ComponentManager.Singleton.CreateInstance<IObjectFactory>(factoryId);

        if (factory != null) 
        {
            IObject obj = factory.Create(objectParams);

            //Object GUID
            Guid objId = AP.Deps.ObjectMgr.AddObject(projectHandle, parentId
                                                    ,Guid.NewGuid()
                                                    ,obj
                                                    ,objName
                                                    ,-1); //when pos = -1 obj class decides where to put obj in the project tree

            factory.ObjectCreated(projectHandle, objId); //after object is added to the tree

            // Returns the object re-read through the manager under the GUID that AddObject
            // returned, not the instance the factory built.
            return AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objId).Object;
        }
        return null;
    }

    /// <summary>
    /// The first object of the type the predicate matches (a null predicate matches any), or null.
    /// </summary>
    public static T FindObject<T>(int projectHandle, Predicate<T> match) where T : class, IObject
    {
        // Returning inside the foreach ends the lazy chain, so only objects up to the first match
        // are loaded.
        foreach (T obj in FindAllObjects(projectHandle, match))
            return obj;
        return null;
    }
}
}
