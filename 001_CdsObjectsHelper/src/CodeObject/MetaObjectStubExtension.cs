using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using CdsObjectsHelper;

namespace CodeObject
{
    /// <summary>
    /// Reads a stub's object and walks its children.
    /// </summary>
    public static class MetaObjectStubExtension
    {
        /// <summary>
        /// The stub's object as T, read-only or for modification; null when it is not a T or there
        /// is no stub (a CPU the reference has none of).
        /// </summary>
        public static T To<T>(this IMetaObjectStub stub, bool isToModify = false)
            where T : class
        {
            if (stub == null)
                return null;
            var objectMgr = AP.Deps.ObjectMgr;
            var metaObject = isToModify
                ? objectMgr.GetObjectToModify(stub.ProjectHandle, stub.ObjectGuid)
                : objectMgr.GetObjectToRead(stub.ProjectHandle, stub.ObjectGuid);
            return metaObject?.Object as T;
        }

        public static ObjectRef ToObjectRef(this IMetaObjectStub stub) => ObjectRef.ToObjectRef(stub);

        public static bool Is<TObject>(this IMetaObjectStub stub) => stub != null && typeof(TObject).IsAssignableFrom(stub.ObjectType);

        public static IMetaObjectStub GetParent(this IMetaObjectStub stub) => stub.ParentObjectGuid == Guid.Empty ? null : Stubber.ToStub(stub.ProjectHandle, stub.ParentObjectGuid);

        /// <summary>
        /// The direct children whose object is a TObject.
        /// </summary>
        public static IEnumerable<IMetaObjectStub> GetChildren<TObject>(this IMetaObjectStub stub) => stub.GetChildren<TObject>(_ => true);

        public static IEnumerable<IMetaObjectStub> GetChildren<TObject>(this IMetaObjectStub stub, Func<IMetaObjectStub, bool> match)
        {
            return stub.SubObjectGuids
                .Select(guid => Stubber.ToStub(stub.ProjectHandle, guid))
                .Where(child => child.Is<TObject>() && match(child));
        }

        /// <summary>
        /// Every object below the stub, depth first.
        /// </summary>
        /// <summary>IEC names compare without regard to case.</summary>
        public static StringComparison DefaultNameComparison => StringComparison.OrdinalIgnoreCase;

        /// <summary>Whether the stub still names an object of its project.</summary>
        public static bool Exists(this IMetaObjectStub stub) => stub != null && AP.Deps.ObjectMgr.ExistsObject(stub.ProjectHandle, stub.ObjectGuid);

        public static bool Exists(this ObjectRef reference) => AP.Deps.ObjectMgr.ExistsObject(reference.ProjectHandle, reference.ObjectGuid);

        public static T To<T>(this ObjectRef reference, bool isToModify = false)
            where T : class => reference.ToStub().To<T>(isToModify);

        public static IEnumerable<IMetaObjectStub> GetChildren(this IMetaObjectStub stub) => stub.GetChildren<object>();

        public static TObject ToObject<TObject>(this IMetaObjectStub stub, bool isToModify = false)
            where TObject : class => stub.To<TObject>(isToModify);

        public static IEnumerable<TObject> ToObjects<TObject>(this IEnumerable<IMetaObjectStub> stubs, bool isToModify = false)
            where TObject : class => stubs.Select(stub => stub.To<TObject>(isToModify));

        public static bool IsMatch(this IMetaObjectStub stub, Func<IMetaObjectStub, bool> match) => stub != null && match(stub);

        public static IEnumerable<IMetaObjectStub> WhereMatch(this IEnumerable<IMetaObjectStub> stubs, Func<IMetaObjectStub, bool> match) => stubs.Where(stub => stub.IsMatch(match));

        /// <summary>The stubs of objects of the type that match.</summary>
        public static IEnumerable<IMetaObjectStub> WhereMatch<TObject>(this IEnumerable<IMetaObjectStub> stubs, Func<IMetaObjectStub, bool> match) => stubs.Where(stub => stub.Is<TObject>() && match(stub));

        /// <summary>The stub of the given name among the stubs; null if none has it.</summary>
        public static IMetaObjectStub GetStub(this IEnumerable<IMetaObjectStub> stubs, string name) => stubs.FirstOrDefault(stub => string.Equals(stub.Name, name, DefaultNameComparison));

        /// <summary>Whether the stub's object has the name (compared as object names are).</summary>
        public static bool HasName(this IMetaObjectStub stub, string name) => stub != null && string.Equals(stub.Name, name, DefaultNameComparison);

        public static IEnumerable<IMetaObjectStub> GetDescendants(this IMetaObjectStub stub)
        {
            foreach (var child in stub.GetChildren<IObject>())
            {
                yield return child;
                foreach (var descendant in child.GetDescendants())
                    yield return descendant;
            }
        }

        /// <summary>
        /// The objects below the stub that the options take, depth first.
        /// </summary>
        public static IEnumerable<IMetaObjectStub> GetDescendants(this IMetaObjectStub stub, ParentOptions options)
        {
            if (options.HasFlag(ParentOptions.RecursiveBeginningFromRoot))
                yield return stub;
            bool isApplication = stub.Is<_3S.ElreVia.ApplicationObject.IApplicationObject>();
            var enter = isApplication ? ParentOptions.SelectApplicationChildren : ParentOptions.SelectObjectChildren;
            if ((options & ParentOptions.All) != 0 && !options.HasFlag(enter))
                yield break;
            foreach (var child in stub.GetChildren<IObject>())
            {
                if (options.HasFlag(ParentOptions.IgnoreUserDefined) && child.Is<_3S.ElreVia.ApplicationObject.IApplicationObject>())
                    continue;
                if (options.HasFlag(ParentOptions.ExcludeReadOnly) && child.Is<IHiddenObject>())
                    continue;
                yield return child;
                foreach (var descendant in child.GetDescendants(options & ~ParentOptions.RecursiveBeginningFromRoot))
                    yield return descendant;
            }
        }

        /// <summary>
        /// The meta object's object as T, as it is or taken again for modification; null when it
        /// is not a T.
        /// </summary>
        public static T To<T>(this IMetaObject metaObject, bool isToModify = false)
            where T : class
        {
            return (isToModify ? AP.Deps.ObjectMgr.GetObjectToModify(metaObject.ProjectHandle, metaObject.ObjectGuid) : metaObject)?.Object as T;
        }

        /// <summary>The project the stub's object stands in.</summary>
        public static _3S.ElreVia.Core.IProject GetProject(this IMetaObjectStub stub) => AP.Deps.Engine.Projects.GetProjectByHandle(stub.ProjectHandle);

        public static bool IsType<TObject>(this IMetaObjectStub stub) => stub.Is<TObject>();

        public static IEnumerable<IMetaObjectStub> WhereIsAnyTypes<TObject1, TObject2>(this IEnumerable<IMetaObjectStub> stubs) => stubs.Where(stub => stub.Is<TObject1>() || stub.Is<TObject2>());

        /// <summary>The stubs whose objects stand under the PLC device of the reference's object.</summary>
        public static IEnumerable<IMetaObjectStub> WhereAreDescendantsFromPlc(this IEnumerable<IMetaObjectStub> stubs, IMetaObjectStub referenceStub)
        {
            IMetaObjectStub plc = referenceStub.GetPlcDeviceFrom();
            return stubs.Where(stub => plc != null && stub.GetPlcDeviceFrom() is IMetaObjectStub stubPlc
                && stubPlc.ProjectHandle == plc.ProjectHandle && stubPlc.ObjectGuid == plc.ObjectGuid);
        }

        /// <summary>The stub's node in the structure of its project.</summary>
        public static IPSNode ToPSNode(this IMetaObjectStub stub) => ((IProjectStructure2)AP.Deps.ObjectMgr.GetProjectStructure(stub.ProjectHandle)).FindNode(stub.ObjectGuid, true);

        public static IEnumerable<IMetaObjectStub> WhereIsOfType<TObject>(this IEnumerable<IMetaObjectStub> stubs) => stubs.Where(stub => stub.Is<TObject>());

        /// <summary>Whether the stub's object is of the type and has the name.</summary>
        public static bool HasName<TObject>(this IMetaObjectStub stub, string name) => stub.HasName(name) && stub.Is<TObject>();
    }
}
