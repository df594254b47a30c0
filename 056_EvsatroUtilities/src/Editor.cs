using _3S.ElreVia.Core.Objects;
using System;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Encapsulate the process to modify and save objects within the Object Manager
    /// </summary>
    [Obsolete("Duplicate code. Use 'CdsObjectsHelper.Editors.IEditorObject'.")]
    public class Editor : IEditor
    {
        #region Members

        private int _projectHandle;
        private Guid _objectGuid;

        private IMetaObject _metaObject;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Editor"/> class.
        /// </summary>
        /// <param name="metaObject">The meta object.</param>
        public Editor(IMetaObject metaObject)
            : this(metaObject.ProjectHandle, metaObject.ObjectGuid)
        {
            // This runs after the chained constructor has called SetObject, which sets the cached
            // object to null, so the given object must be stored here or it would be lost.
            _metaObject = metaObject;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Editor"/> class.
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="objectId"></param>
        public Editor(int projectHandle, Guid objectId)
        {
            SetObject(projectHandle, objectId);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get object GUID
        /// </summary>
        public Guid ObjectGuid
        {
            get { return _objectGuid; }
        }

        /// <summary>
        /// Get project handle
        /// </summary>
        public int ProjectHandle
        {
            get { return _projectHandle; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get modifing object
        /// </summary>
        /// <returns></returns>
        public IMetaObject GetObjectToModify()
        {
            // A cached read-only object is replaced by a fresh object fetched for modification. A
            // cached object that can already be modified is reused.
            if (_metaObject == null || !_metaObject.IsToModify)
                _metaObject = AP.Deps.ObjectMgr.GetObjectToModify(_projectHandle, _objectGuid);

            return _metaObject;
        }

        /// <summary>
        /// Get reading object
        /// </summary>
        /// <returns></returns>
        public IMetaObject GetObjectToRead()
        {
            // Any cached object is returned here, including one fetched for modification that has
            // unsaved changes.
            if (_metaObject == null)
                _metaObject = AP.Deps.ObjectMgr.GetObjectToRead(_projectHandle, _objectGuid);

            return _metaObject;
        }

        /// <summary>
        /// Reload current data
        /// </summary>
        public void Reload()
        {
            // Only the cache is dropped; unsaved changes to a modifiable object are lost.
            _metaObject = null;
        }

        /// <summary>
        /// Save modified data in Object Manager
        /// </summary>
        /// <param name="bCommit"></param>
        public void Save(bool bCommit)
        {
            // Save does nothing if nothing is cached or if the cached object is read-only.
            if (_metaObject != null && _metaObject.IsToModify)
            {
                AP.Deps.ObjectMgr.SetObject(_metaObject, bCommit, null);
                // The cache is cleared after saving, so the next call fetches a new copy from the
                // object manager.
                _metaObject = null;
            }
        }
        /// <summary>
        /// Set object to modify from the Object Manager 
        /// </summary>
        /// <param name="nProjectHandle"></param>
        /// <param name="objectGuid"></param>
        public void SetObject(int nProjectHandle, Guid objectGuid)
        {
            _projectHandle = nProjectHandle;
            _objectGuid = objectGuid;
            // Clears the cache so that an object fetched for the previous handle and GUID is never
            // returned for the new one.
            _metaObject = null;
        }

        #endregion
    }
}
