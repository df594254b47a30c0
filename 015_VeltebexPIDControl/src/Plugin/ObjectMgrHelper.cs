using _3S.ElreVia.Core.Objects;
using static _3S.ElreVia.Core.SystemInstances;
using System;
using System.Collections.Generic;

namespace Veltebex.PIDControl.Plugin
{
    public static class ObjectMgrHelper
    {
        /// <summary>
        /// Gets all objects as stub from the project.
        /// </summary>
        /// <remarks>See remarks at <see cref="FindAllObjects{T}(int, Predicate{T})"/></remarks>
        /// <param name="projectHandle">The project handle.</param>
        /// <returns>Returns all contained objects in the project.</returns>
        public static IEnumerable<IMetaObjectStub> GetAllObjectsAsStub(int projectHandle)
        {
            foreach (Guid objGuid in ObjectMgr.GetAllObjects(projectHandle))
            {
                // A GUID listed by GetAllObjects may no longer exist; such entries yield null
                // rather than being skipped, so callers that read members of the result must
                // tolerate null.
                yield return ObjectMgr.ExistsObject(projectHandle, objGuid) ? ObjectMgr.GetMetaObjectStub(projectHandle, objGuid) : null;
            }
        }

        /// <summary>
        /// Finds all objects stub in the project tree of the specified type.
        /// </summary>
        /// <typeparam name="T">The specified object type.</typeparam>
        /// <param name="projectHandle">The project handle.</param>
        /// <returns>IEnumerable&lt;IMetaObjectStub&gt;.</returns>
        public static IEnumerable<IMetaObjectStub> FindAllObjectsAsStub<T>(int projectHandle) where T : IObject
        {
            // Null stubs from GetAllObjectsAsStub are skipped before ObjectType is read.
            foreach (IMetaObjectStub mosMatch in GetAllObjectsAsStub(projectHandle))
            {
                if (mosMatch != null && typeof(T).IsAssignableFrom(mosMatch.ObjectType))
                {
                    yield return mosMatch;
                }
            }
        }
        /// <summary>
        /// Finds all objects stub in the project tree of the specified type and with the specific match.
        /// </summary>
        /// <typeparam name="T">The specified object type.</typeparam>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="match">The match.</param>
        /// <returns>IEnumerable&lt;IMetaObjectStub&gt;.</returns>
        public static IEnumerable<IMetaObjectStub> FindAllObjectsAsStub<T>(int projectHandle, Predicate<IMetaObjectStub> match) where T : IObject
        {
            // A null predicate matches every stub of type T.
            match = match ?? (mosMatch => true);
            foreach (var mosMatch in FindAllObjectsAsStub<T>(projectHandle))
            {
                if (match(mosMatch))
                {
                    yield return mosMatch;
                }
            }
        }
        /// <summary>
        /// Finds all objects in the project tree of the specified type.
        /// </summary>
        /// <typeparam name="T">The IObject interface.</typeparam>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="match">The predicate to find the specified object.</param>
        /// <returns>IEnumerable&lt;T&gt;.</returns>
        public static IEnumerable<T> FindAllObjectsByStub<T>(int projectHandle, Predicate<IMetaObjectStub> match) where T : IObject
        {
            match = match ?? (mosMatch => true);
            foreach (var mosMatch in FindAllObjectsAsStub<T>(projectHandle))
            {
                if (match(mosMatch))
                {
                    // Each match loads the full object through GetObjectToRead, so the predicate
                    // is tested on the cheap stub first.
                    yield return (T)GetObject(mosMatch);
                }
            }
        }
        /// <summary>
        /// Finds all objects in the project tree of the specified type.
        /// </summary>
        /// <typeparam name="T">The IObject interface.</typeparam>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="match">The predicate to find the specified object.</param>
        /// <remarks> It is important to note that 'match' is NULL pointer to the following function:
        /// - This match should be found first. Example: Function that finds an derivated object with an clsid
        /// - GetObjectToRead is for all objects with clsids. If this match not found, the whole object tree should
        ///    load to check it recursively.
        /// </remarks> 
        /// <returns>IEnumerable&lt;T&gt;.</returns>
        public static IEnumerable<T> FindAllObjects<T>(int projectHandle, Predicate<T> match) where T : IObject
        {
            // Unlike the stub variants, every object of type T is loaded before the predicate
            // runs, which costs more on large projects.
            match = match ?? (matchDummy => true);
            foreach (IMetaObjectStub objMetaStub in FindAllObjectsAsStub<T>(projectHandle))
            {
                T @object = (T)GetMetaObject(objMetaStub).Object;
                if (match(@object))
                {
                    yield return @object;
                }
            }
        }
        /// <summary>
        /// Finds object in the project tree of the specified type.
        /// </summary>
        /// <typeparam name="T">The specified object type.</typeparam>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="match">The predicate to find the specified object.</param>
        /// <returns>T.</returns>
        public static T FindObjectByStub<T>(int projectHandle, Predicate<IMetaObjectStub> match) where T : class, IObject
        {
            // Finds the first object
            var allObjects = FindAllObjectsByStub<T>(projectHandle, match);
            // Enumeration stops at the first match, so later objects are never loaded.
            return GetFirst(allObjects);
        }
        /// <summary>
        /// Finds all objects stub found of in the project tree of the specified type and with the specific match.
        /// </summary>
        /// <typeparam name="T">The specified object type.</typeparam>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="match">The match.</param>
        /// <returns>IMetaObjectStub.</returns>
        public static IMetaObjectStub FindObjectAsStub<T>(int projectHandle, Predicate<IMetaObjectStub> match) where T : class, IObject
        {
            // Only the first match is pulled from the lazy sequence; null when nothing matches.
            IEnumerator<IMetaObjectStub> allObjects = FindAllObjectsAsStub<T>(projectHandle, match).GetEnumerator();
            if (allObjects.MoveNext())
            {
                return allObjects.Current;
            }

            return null;
        }
        /// <summary>
        /// Finds object in the project tree of the specified type.
        /// </summary>
        /// <typeparam name="T">The specified object type.</typeparam>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="match">The predicate to find the specified object.</param>
        /// <returns>T.</returns>
        public static T FindObject<T>(int projectHandle, Predicate<T> match) where T : class, IObject
        {
            // Finds the first object
            IEnumerable<T> allObjects = FindAllObjects(projectHandle, match);
            return GetFirst<T>(allObjects);
        }

        /// <summary>
        /// Counts all objects in the project tree of the specified type.
        /// </summary>
        /// <typeparam name="T">The IObject interface.</typeparam>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="match">The predicate to find the specified object.</param>
        /// <returns>The number of objects found.</returns>
        public static int CountObjectsByStub<T>(int projectHandle, Predicate<IMetaObjectStub> match) where T : IObject
        {

            // The whole sequence is materialised just to count it, loading every matching object.
            List<T> allObjectsList = new List<T>(ObjectMgrHelper.FindAllObjectsByStub<T>(projectHandle, match));
            return allObjectsList.Count;
        }

        public static int CountObjects<T>(int projectHandle, Predicate<T> match) where T : class, IObject
        {
            List<T> allObjectsList = new List<T>(ObjectMgrHelper.FindAllObjects(projectHandle, match));
            return allObjectsList.Count;
        }

        /// <summary>
        /// Gets the single object of the specified type in a project.
        /// </summary>
        /// <typeparam name="T">The IObject interface of the specified type.</typeparam>
        /// <param name="projectHandle">The specified project handle.</param>
        /// <returns>IMetaObjectStub.</returns>
        public static IMetaObjectStub GetSingleObject<T>(int projectHandle) where T : class
        {
            // Returns the first object assignable to T in GetAllObjects order, not a unique one;
            // null if none exists.
            Type searchObjectType = typeof(T);

            // Search throw project for searchObject
            foreach (Guid objectId in ObjectMgr.GetAllObjects(projectHandle))
            {
                // Unlike GetAllObjectsAsStub, nonexistent entries are skipped here instead of
                // yielding null.
                if (ObjectMgr.ExistsObject(projectHandle, objectId))
                {
                    IMetaObjectStub mosTemp = ObjectMgr.GetMetaObjectStub(projectHandle, objectId);

                    // Check if object type is "substring" compatible with searchObject
                    if (searchObjectType.IsAssignableFrom(mosTemp.ObjectType))
                    {
                        return mosTemp;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the meta object by stub.
        /// </summary>
        /// <param name="mos">The MetaObjectStub.</param>
        /// <returns>IMetaObject.</returns>
        public static IMetaObject GetMetaObject(IMetaObjectStub mos)
        {
            return ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
        }

        /// <summary>
        /// Gets the stub by IObject.
        /// </summary>
        /// <param name="mo">The IMO object.</param>
        /// <returns>IMetaObjectStub.</returns>
        public static IMetaObjectStub GetMetaObjectStub(IMetaObject mo)
        {
            return ObjectMgr.GetMetaObjectStub(mo.ProjectHandle, mo.ObjectGuid);
        }

        /// <summary>
        /// Gets the stub by project handle and object id.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="objecId">The object id.</param>
        /// <returns>IMetaObjectStub.</returns>
        public static IMetaObjectStub GetMetaObjectStub(int projectHandle, Guid objecId)
        {
            return _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objecId);
        }

        /// <summary>
        /// Gets the IObject.
        /// </summary>
        /// <param name="mos">The MetaObjectStub.</param>
        /// <returns>IObject.</returns>
        public static IObject GetObject(IMetaObjectStub mos)
        {
            return GetMetaObject(mos).Object;
        }

        /// <summary>
        /// Gets the first element of an enumeration.
        /// </summary>
        /// <typeparam name="T">The generic type</typeparam>
        /// <param name="set">The matching collection.</param>
        /// <returns>The first object inside Enumerable</returns>
        private static T GetFirst<T>(IEnumerable<T> @set) where T : class
        {
            IEnumerator<T> allObjects = @set.GetEnumerator();
            if (allObjects.MoveNext())
            {
                return allObjects.Current;
            }

            return null;
        }

        /// <summary>
        /// Walks up the parent chain until an ancestor assignable to T is found; the starting
        /// object itself is never tested.
        /// </summary>
        public static IMetaObjectStub GetParent<T>(int projectHandle, Guid objectGuid) where T : class
        {
            IMetaObjectStub actualObject = ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);

            Type searchObjectType = typeof(T);
            // Climbing stops at the root; an object with no such ancestor yields null.
            while (true) // There should be a break or a return when actualObject finds its parent.
            {
                Guid parentGuid = actualObject.ParentObjectGuid;
                if (parentGuid == Guid.Empty)
                {
                    return null;
                }
                IMetaObjectStub mosParentTemp = ObjectMgr.GetMetaObjectStub(projectHandle, parentGuid);

                // Check if object type is "substring" compatible with searchObject
                if (searchObjectType.IsAssignableFrom(mosParentTemp.ObjectType))
                {
                    return mosParentTemp;
                }

                actualObject = mosParentTemp;
            }
        }

        /// <summary>
        /// Creates a new IObject and inserts it into the primary project.
        /// </summary>
        /// <param name="factoryId">The clsid of the objects objectFactory </param>
        /// <returns>returns the inserted IObject. returns null if the objects objectFactory isn't an IObjectFactory.</returns>
        /// <remarks>It doesn't need to be the primaryProject.</remarks>
        public static IObject CreateAndAddObjectToProject(Guid factoryId, string[] objectParams, int projectHandle, Guid parentId, string objName)
        {
            // Null when the component for factoryId cannot be created as an IObjectFactory, and
            // the method then returns null without touching the project.
            IObjectFactory factory = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IObjectFactory>(factoryId);
            if (factory != null)
            {
                var newObject = factory.Create(objectParams);
                // A fresh GUID is generated for every call, and -1 is passed as the index argument
                // of AddObject.
                var newObjGuid = _3S.ElreVia.Core.SystemInstances.ObjectMgr.AddObject(projectHandle, parentId, System.Guid.NewGuid(), newObject, objName, -1);
                // The factory is notified only after the object is in the project, so it can act
                // on the stored GUID.
                factory.ObjectCreated(projectHandle, newObjGuid);
                // Returns a read copy fetched again from the object manager, not the instance
                // passed to AddObject.
                return _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, newObjGuid).Object;
            }
            else
            {
                return null;
            }
        }
    }
}
