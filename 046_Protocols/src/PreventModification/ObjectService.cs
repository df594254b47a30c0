/*
 * Keeps one generated GVL or POU object per PLC in line with text supplied from outside, and
 * protects it through an IPreventObjectModification guard. An ObjectService recognises its objects
 * by their type together with either the legacy GUID or an ObjectServiceMark carrying its tag.
 * UpdateObjectFromPlc finds or creates that object under a PLC device, rewrites the declaration
 * and implementation text only where it differs, and saves. Mark and the update both suspend the
 * guard for the single object being written and resume it in a finally block. GuardObjects
 * registers the service's predicate with the guard at most once per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.STObject;
using _3S.ElreVia.VarDeclObject;
using CodeObject;

namespace Protocols.PreventModification
{
    /// <summary>
    /// The object services the guard creates: the service marks its objects with its tag, finds
    /// them by the mark (or the legacy GUID), creates the PLC's object in its folder when asked,
    /// and guards its objects while the product does not write them.
    /// </summary>
    public static class ObjectServices
    {
        /// <summary>
        /// Stores the GUID, tag, name, folder, options and type as given; the guard becomes the one
        /// the service suspends and registers with.
        /// </summary>
        public static IObjectService CreateObjectService(this IPreventObjectModification guard, Guid legacyObjectGuid, string objectTag, string objectName, string folderName, ModificationOption options, ObjectType objectType)
        {
            return new ObjectService(guard, legacyObjectGuid, objectTag, objectName, folderName, options, objectType);
        }

        /// <summary>The mark of the modifications an object forbids, to add to its meta object.</summary>
        public static IObjectProperty CreateModificationProperty(this IPreventObjectModification guard, ModificationOption options)
        {
            // The guard only anchors the extension; nothing but the options goes into the
            // property.
            return new ModificationProperty(options);
        }
    }

    /// <summary>The modifications an object forbids, kept on the object.</summary>
    public class ModificationProperty : IObjectProperty
    {
        public ModificationProperty(ModificationOption options)
        {
            Options = options;
        }

        public ModificationOption Options { get; }
    }

    /// <summary>The mark an object service puts on its objects.</summary>
    public class ObjectServiceMark : IObjectProperty
    {
        public ObjectServiceMark(string tag)
        {
            Tag = tag;
        }

        public string Tag { get; }
    }

    internal class ObjectService : IObjectService
    {
        private readonly IPreventObjectModification _guard;
        private readonly string _tag;
        private readonly string _folderName;
        private readonly ModificationOption _options;
        private readonly ObjectType _objectType;
        /// <summary>
        /// Set once GuardObjects has registered with the guard and never reset, so each instance
        /// registers at most once.
        /// </summary>
        private bool _guarded;

        public ObjectService(IPreventObjectModification guard, Guid legacyObjectGuid, string objectTag, string objectName, string folderName, ModificationOption options, ObjectType objectType)
        {
            _guard = guard;
            LegacyObjectGuid = legacyObjectGuid;
            _tag = objectTag;
            ObjectName = objectName;
            _folderName = folderName;
            _options = options;
            _objectType = objectType;
        }

        public Guid LegacyObjectGuid { get; }

        public string ObjectName { get; }

        /// <summary>
        /// Every type other than Gvl maps to IPOUObject.
        /// </summary>
        private Type ObjectInterface => _objectType == ObjectType.Gvl ? typeof(IGVLObject) : typeof(IPOUObject);

        public IEnumerable<ObjectRef> GetObjects(int projectHandle)
        {
            // Loads a stub for every object in the project and tests it. ToList runs the query
            // once, so later enumeration does not query ObjectMgr again.
            return AP.Deps.ObjectMgr.GetAllObjects(projectHandle)
                .Where(guid => IsServiceObject(AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, guid)))
                .Select(guid => new ObjectRef(projectHandle, guid))
                .ToList();
        }

        public void UpdateObjectFromPlc(IMetaObjectStub plcDeviceStub, string interfaceContent, string implementationContent, Action<IEditor> edit)
        {
            // FindObject may add the mark to an object it finds by name, as a side effect.
            var stub = FindObject(plcDeviceStub);
            if (stub == null)
            {
                // Without CreateObjectFile, a missing object makes the whole call do nothing: no
                // guard registration and no edit.
                if (!_options.HasFlag(ModificationOption.CreateObjectFile))
                {
                    return;
                }
                stub = CreateObject(plcDeviceStub);
            }
            // Registration happens before the edit; the suspension that follows lets only this
            // object's write through.
            GuardObjects();
            _guard.Suspend(stub.ObjectGuid);
            try
            {
                IEditor editor = stub.ToGenericEditor();
                // Checks the read-only copy first, so text that has not changed never asks for a
                // modifiable object.
                if (GetDeclaration(editor.GetObjectToRead().Object).TextDocument.Text != interfaceContent)
                {
                    GetDeclaration(editor.GetObjectToModify().Object).TextDocument.Text = interfaceContent;
                }
                // A null implementationContent leaves the implementation as it is.
                if (implementationContent != null && GetImplementation(editor.GetObjectToRead().Object)?.TextDocument.Text != implementationContent)
                {
                    GetImplementation(editor.GetObjectToModify().Object).TextDocument.Text = implementationContent;
                }
                // The callback sees the editor after the text updates and before the save, and
                // still inside the suspension.
                edit?.Invoke(editor);
                editor.Save(true);
            }
            finally
            {
                // Resume runs in finally, so an exception from editing or saving does not leave
                // this object's guard suspended.
                _guard.Resume(stub.ObjectGuid);
            }
        }

        /// <summary>
        /// Marks the object at once if it exists; otherwise it waits for ObjectAdded. Guard
        /// registration follows in both cases.
        /// </summary>
        public void AddPreventModification(int projectHandle, Guid objectGuid)
        {
            if (AP.Deps.ObjectMgr.ExistsObject(projectHandle, objectGuid))
            {
                Mark(projectHandle, objectGuid);
            }
            else
            {
                // An object the product registers before it adds it (the wizard's programs) is
                // marked once it is added.
                ObjectEventHandler added = null;
                // The handler is assigned to a variable declared first so that it can remove
                // itself. It stays subscribed until an object with this GUID is added to this
                // project.
                added = (sender, e) =>
                {
                    if (e.ProjectHandle == projectHandle && e.ObjectGuid == objectGuid)
                    {
                        AP.Deps.ObjectMgr.ObjectAdded -= added;
                        Mark(projectHandle, objectGuid);
                    }
                };
                AP.Deps.ObjectMgr.ObjectAdded += added;
            }
            GuardObjects();
        }

        private bool IsServiceObject(IMetaObjectStub stub)
        {
            // The type test runs first, so objects of another type never count, even if they carry
            // the tag.
            if (stub == null || !ObjectInterface.IsAssignableFrom(stub.ObjectType))
            {
                return false;
            }
            // Two tests are alternatives: an equal GUID, or a mark whose tag equals _tag by
            // ordinal string comparison.
            return stub.ObjectGuid == LegacyObjectGuid || stub.Properties.OfType<ObjectServiceMark>().Any(mark => mark.Tag == _tag);
        }

        /// <summary>
        /// The PLC's object: the marked one when the service updates by its mark, else the one of
        /// the service's name in its folder.
        /// </summary>
        private IMetaObjectStub FindObject(IMetaObjectStub plcDeviceStub)
        {
            // ToList lets both searches below walk the descendants without enumerating them again.
            var descendants = plcDeviceStub.GetDescendants().ToList();
            var stub = descendants.FirstOrDefault(IsServiceObject);
            // With UpdateObjectByAttributeMark, only the legacy GUID or a mark counts. Otherwise
            // an object of the right type and name is accepted and marked, so later lookups and
            // the guard predicate match it by its mark.
            if (stub == null && !_options.HasFlag(ModificationOption.UpdateObjectByAttributeMark))
            {
                stub = descendants.FirstOrDefault(s => ObjectInterface.IsAssignableFrom(s.ObjectType) && s.HasName(ObjectName));
                if (stub != null)
                {
                    Mark(stub.ProjectHandle, stub.ObjectGuid);
                }
            }
            return stub;
        }

        private IMetaObjectStub CreateObject(IMetaObjectStub plcDeviceStub)
        {
            var application = plcDeviceStub.GetApplicationFrom();
            // The folder is looked up by name among the application's children; the first match
            // wins.
            var parent = application.GetChildren<IFolderObject>(s => s.HasName(_folderName)).FirstOrDefault();
            // When no folder exists, one is created under the application with a fresh GUID and
            // index -1.
            var parentGuid = parent?.ObjectGuid ?? AP.Deps.ObjectMgr.AddObject(application.ProjectHandle, application.ObjectGuid, Guid.NewGuid(), CreateInstance<IFolderObject>(), _folderName, -1);
            var newObject = CreateInstance<IObject>();
            var guid = AP.Deps.ObjectMgr.AddObject(application.ProjectHandle, parentGuid, Guid.NewGuid(), newObject, ObjectName, -1);
            // The new object is marked at once so that FindObject and the guard predicate match it
            // from then on.
            Mark(application.ProjectHandle, guid);
            return application.ProjectHandle.ToStub(guid);
        }

        private T CreateInstance<T>()
            where T : class
        {
            // Asking for IObject resolves to the GVL or POU interface of this service; any other T
            // is used as it is.
            var type = typeof(T) == typeof(IObject) ? ObjectInterface : typeof(T);
            // the host's own class (a plug-in's object, such as the PID control, is a POU too)
            Guid typeGuid = ComponentManager.Singleton.PlugInCache.GetTypesFast(type.FullName).First(guid => ComponentManager.Singleton.PlugInCache.GetType(guid).Assembly == type.Assembly);
            return (T)ComponentManager.Singleton.InstanceFactory.CreateInstance<IObject>(typeGuid);
        }

        private void Mark(int projectHandle, Guid objectGuid)
        {
            // the service writes its own mark: the guard of the object is suspended meanwhile
            _guard.Suspend(objectGuid);
            try
            {
                var metaObject = AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, objectGuid);
                // Adds the mark only when no mark with this tag exists, so repeated calls never
                // duplicate it; SetObject still runs every time.
                if (!metaObject.Properties.OfType<ObjectServiceMark>().Any(mark => mark.Tag == _tag))
                {
                    metaObject.AddProperty(new ObjectServiceMark(_tag));
                }
                AP.Deps.ObjectMgr.SetObject(metaObject, true, null);
            }
            finally
            {
                _guard.Resume(objectGuid);
            }
        }

        /// <summary>Guards the service's objects once, as its options ask.</summary>
        private void GuardObjects()
        {
            // BlockObjectModification widens the guard to All; otherwise only the bits of All and
            // Hidden are kept from the options.
            var guardOptions = _options.HasFlag(ModificationOption.BlockObjectModification) ? ModificationOption.All : _options & (ModificationOption.All | ModificationOption.Hidden);
            // When the result is None, nothing is registered and _guarded stays false, so each
            // later call repeats this check.
            if (_guarded || guardOptions == ModificationOption.None)
            {
                return;
            }
            // Passing IsServiceObject as the predicate means objects marked later are covered
            // without registering again.
            _guard.Add(ObjectInterface, guardOptions, IsServiceObject);
            _guarded = true;
        }

        private static ITextVarDeclObject GetDeclaration(IObject obj)
        {
            // Anything that is not a POU is cast to IGVLObject, and the interface is cast to
            // ITextVarDeclObject; either cast throws InvalidCastException on a mismatch.
            return (ITextVarDeclObject)(obj is IPOUObject pou ? pou.Interface : ((IGVLObject)obj).Interface);
        }

        private static ISTImplementationObject GetImplementation(IObject obj)
        {
            // Returns null for a GVL, or for a POU whose implementation is not an
            // ISTImplementationObject.
            return (obj as IPOUObject)?.Implementation as ISTImplementationObject;
        }
    }
}
