namespace Evsatro.Utilities
{
    using System.Collections.Generic;
    using _3S.ElreVia.Core.Objects;

    /// <summary>
    /// Provedes helper functions to work with IObjectManager.
    ///
    /// Code-Finder is recommended to be used instead of this class.
    /// </summary>
    public static class ObjectMgrHelper
    {
        /// <summary>
        /// Gets all objects of the specified project.
        /// </summary>
        /// <param name="projectHandle">The handel to the active project.</param>
        /// <returns>The objects as IMetaObjectStubs.</returns>
        [System.Obsolete("MULTI-TARGET. Use CodeObject.Finder.GetPlcObjectsFrom().")]
        public static IEnumerable<IMetaObjectStub> GetAllObjectsAsStub(int projectHandle)
        {
            // Cria uma visão de um meta objeto permitindo leitura.
            foreach (System.Guid guid in AP.Deps.ObjectMgr.GetAllObjects(projectHandle))
            {
                // A guid listed but no longer present yields a null entry rather than being
                // skipped, so every caller sees one element per listed guid and must cope with
                // null.
                yield return AP.Deps.ObjectMgr.ExistsObject(projectHandle, guid) ? AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, guid) : null;
            }
        }

        /// <summary>
        /// Find all objects of a given type.
        /// </summary>
        /// <typeparam name="T">The type to search.</typeparam>
        /// <param name="projectHandle">The handel to the active project.</param>
        /// <returns>The objects as the passed type stubed.</returns>
        [System.Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
        public static IEnumerable<IMetaObjectStub> FindAllObjectsAsStub<T>(int projectHandle) where T : IObject
        {
            // Based on all objects of the project.
            foreach (IMetaObjectStub child in GetAllObjectsAsStub(projectHandle))
            {
                // This dereferences each stub, so a null entry from GetAllObjectsAsStub is
                // filtered out first.
                if (child != null && typeof(T).IsAssignableFrom(child.ObjectType))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Find all objects of the given type matched by this delegate.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules", "SA1130:UseLambdaSyntax",
            Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        [System.Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
        public static IEnumerable<T> FindAllObjectsByStub<T>(int projectHandle, System.Predicate<IMetaObjectStub> match) where T : IObject
        {
            // Faster way to find the given object - comparing through its ID (stubs).
            match = match != null ? match : delegate(IMetaObjectStub mosMatch)
            {
                // A null predicate is replaced by one that accepts everything, so passing null
                // means "all objects of type T".
                return true;
            };

            // Search on all objects of the given type.
            foreach (IMetaObjectStub finded in FindAllObjectsAsStub<T>(projectHandle))
            {
                // The predicate sees only the stub, so matching by guid or type does not load the
                // full object; only matches pay for GetObject.
                if (match(finded))
                {
                    // The cast is unchecked against the loaded object; it relies on the stub's
                    // ObjectType having passed the IsAssignableFrom test above.
                    yield return (T)GetObject(finded);
                }
            }
        }

        /// <summary>
        /// Find all objects of the given type matched by this delegate.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules", "SA1130:UseLambdaSyntax",
            Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        [System.Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
        public static IEnumerable<T> FindAllObjects<T>(this int projectHandle, System.Predicate<T> match = null) where T : IObject
        {
            // Find all objects that pass the rule informed by matchs.
            match = match != null ? match : delegate(T matchDummy)
            {
                // A null predicate is replaced by one that accepts everything, so passing null
                // means "all objects of type T".
                return true;
            };

            // Fomatting to a more readable code.
            foreach (IMetaObjectStub finded in FindAllObjectsAsStub<T>(projectHandle))
            {
                // Unlike FindAllObjectsByStub, every candidate of type T is loaded for reading
                // before the predicate runs, so this costs one full load per object.
                var result = (T)GetMetaObject(finded).Object;
                if (match(result))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Find the first object matched by this delegate.
        /// </summary>
        [System.Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
        public static T FindObjectByStub<T>(int projectHandle, System.Predicate<IMetaObjectStub> match) where T : class, IObject
        {
            // Enumeration stops after the first match, so later objects are never loaded; returns
            // null when nothing matches.
            return GetFirst(FindAllObjectsByStub<T>(projectHandle, match));
        }

        /// <summary>
        /// Find the first object matched by this delegate.
        /// </summary>
        [System.Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
        public static T FindObject<T>(int projectHandle, System.Predicate<T> match) where T : class, IObject
        {
            // Enumeration stops after the first match; returns null when nothing matches.
            return GetFirst(FindAllObjects(projectHandle, match));
        }

        /// <summary>
        /// Counts the objects matched by this delegate.
        /// </summary>
        [System.Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
        public static int CountObjectsByStub<T>(int projectHandle, System.Predicate<IMetaObjectStub> match) where T : IObject
        {
            // Every match is loaded and kept in a list just to count it.
            return new List<T>(FindAllObjectsByStub<T>(projectHandle, match)).Count;
        }

        /// <summary>
        /// Counts the objects matched by this delegate.
        /// </summary>
        [System.Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
        public static int CountObjects<T>(int projectHandle, System.Predicate<T> match) where T : class, IObject
        {
            // Every object of type T is loaded to evaluate the predicate, and matches are kept in
            // a list just to count them.
            return new List<T>(FindAllObjects(projectHandle, match)).Count;
        }

        /// <summary>
        /// Gets the IMetaObject object from its IMetaObjectStub version.
        /// </summary>
        /// <returns>The IMetaObject.</returns>
        [System.Obsolete("MULTI-TARGET. Use IMetaObjectStub.To<T>()")]
        public static IMetaObject GetMetaObject(IMetaObjectStub mos)
        {
            // Returns a read view; changes need GetObjectToModify instead.
            return AP.Deps.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
        }

        /// <summary>
        /// Gets the IMetaObjectStub object from its IMetaObject version.
        /// </summary>
        /// <returns>The IMetaObjectStub.</returns>
        [System.Obsolete("MULTI-TARGET. Use Stubber.ToStub()")]
        public static IMetaObjectStub GetMetaObjectStub(IMetaObject mo)
        {
            return AP.Deps.ObjectMgr.GetMetaObjectStub(mo.ProjectHandle, mo.ObjectGuid);
        }

        /// <summary>
        /// Gets the contents of the meta object object (the IObject).
        /// </summary>
        [System.Obsolete("MULTI-TARGET. Use IMetaObjectStub.ToObject()")]
        public static IObject GetObject(IMetaObjectStub mos)
        {
            return GetMetaObject(mos).Object;
        }

        /// <summary>
        /// Gets the contents of the meta object object (the IObject)
        /// converted to its IObject real version.
        /// </summary>
        [System.Obsolete("MULTI-TARGET. Use IMetaObject.GetModifyCopy()")]
        public static IObject GetObjectToModify(IMetaObject metaobject)
        {
            // Takes the object for modification from the object manager, not a copy of the read
            // view.
            return AP.Deps.ObjectMgr.GetObjectToModify(metaobject.ProjectHandle, metaobject.ObjectGuid).Object;
        }

        /// <summary>
        /// Get the RedundancyObject using the Meta Object interface to avoid loading the IL-Code
        /// (otherwise every call starts a new build...).
        /// </summary>
        /// <param name="projectHandle">The handel to the active project.</param>
        /// <returns>3S Redundancy object.</returns>
        [System.Obsolete("MULTI-TARGET. Use CodeObject.Finder.GetApplicationFrom().GetChildOf<IRedundancyObject>().")]
        public static _3S.ElreVia.Redundancy.IRedundancyObject Get3SRedundancyObject(int projectHandle)
        {
            // The predicate only rejects null, so this returns the first redundancy object found,
            // or null when the project has none.
            return FindObject<_3S.ElreVia.Redundancy.IRedundancyObject>(
                projectHandle, red => red != null);
        }

        /// <summary>
        /// Get the first element of an IEnumerable delegate.
        /// </summary>
        [System.Obsolete("MULTI-TARGET. Use CodeObject.Finder.GetApplicationFrom().GetChildOf<IRedundancyObject>().To<T>()")]
        private static T GetFirst<T>(IEnumerable<T> set) where T : class
        {
            // The enumerator is not disposed, so an iterator stopped here does not run its
            // cleanup.
            IEnumerator<T> e = set.GetEnumerator();

            // Only the first element is pulled, so lazy sources evaluate at most up to the first
            // match.
            if (e.MoveNext())
            {
                return e.Current;
            }

            // Null signals an empty sequence; it is indistinguishable from a sequence whose first
            // element is null.
            return null;
        }
    }
}
