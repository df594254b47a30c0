/*
 * Caches one object-manager object per project handle and GUID. Reads fetch it once; a modify
 * request replaces a read-only copy with one taken for modification. Save writes back only a copy
 * taken for modification and then drops it, and Reload drops whatever is cached, so the next call
 * fetches afresh. EditorDevice adds connector editors that work on this same cached device.
 */
using System;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Editors
{
    /// <summary>
    /// Keeps the object it read or took for modification until it is saved or reloaded.
    /// </summary>
    internal class EditorObject<TObject> : IEditorObject<TObject>
        where TObject : class
    {
        /// <summary>
        /// Null before the first fetch and after Save or Reload.
        /// </summary>
        private IMetaObject metaObject;

        public EditorObject(int projectHandle, Guid objectGuid)
        {
            ProjectHandle = projectHandle;
            ObjectGuid = objectGuid;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        /// <summary>
        /// The as cast gives null when the object is no TObject.
        /// </summary>
        public TObject GetObject(bool writeAccess) => (writeAccess ? GetObjectToModify() : GetObjectToRead()).Object as TObject;

        /// <summary>
        /// A kept read-only object is replaced by one for modification.
        /// </summary>
        public IMetaObject GetObjectToModify()
        {
            if (metaObject == null || !metaObject.IsToModify)
                metaObject = AP.Deps.ObjectMgr.GetObjectToModify(ProjectHandle, ObjectGuid);
            return metaObject;
        }

        public IMetaObject GetObjectToRead()
        {
            // A cached copy taken for modification is returned as is, so readers see its unsaved
            // changes.
            if (metaObject == null)
                metaObject = AP.Deps.ObjectMgr.GetObjectToRead(ProjectHandle, ObjectGuid);
            return metaObject;
        }

        public void Reload() => metaObject = null;

        /// <summary>
        /// Only an object taken for modification is written back.
        /// </summary>
        public void Save(bool commit)
        {
            if (metaObject == null || !metaObject.IsToModify)
                return;
            AP.Deps.ObjectMgr.SetObject(metaObject, commit, null);
            metaObject = null;
        }
    }

    internal class EditorDevice : EditorObject<IDeviceObject>, IEditorDevice
    {
        public EditorDevice(int projectHandle, Guid objectGuid)
            : base(projectHandle, objectGuid)
        {
        }

        public IEditorConnector CreateEditorConnector(int connectorId) => new EditorConnector(this, connectorId);

        /// <summary>
        /// Each call makes a new connector editor that shares this editor's cached device.
        /// </summary>
        public bool TrySetValue(string value, int connectorId, long parameterId) => CreateEditorConnector(connectorId).TryUpdateRawValue(value, parameterId);
    }
}
