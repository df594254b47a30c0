/*
 * Caches objects opened for modification by GUID so that, while the manager is active, repeated
 * edits share one instance and are saved together at the end instead of after each change.
 * GetObjectToModify fills the cache, and SaveObjectsIfNotManagerActived saves at once unless the
 * object is cached and the manager is active. SaveAllObjectsInCache saves pending primary-project
 * objects, empties the cache and deactivates. ActiveManager must be called before the edits for
 * saving to be deferred.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.CYTATRO;
using static Evsatro.CYTATRO.AP;

namespace _3S.ElreVia.Ethercat
{
    [TypeGuid("{3af4411d-996c-4482-bd0d-9d57f4b94022}")]
    [SystemInterface("Evsatro.CYTATRO.IObjectsModifyingManager")]
    public class ObjectsModifyingManager : IObjectsModifyingManager
    {
        /// <summary>
        /// Set by the constructor, so it holds the most recently created manager and stays null
        /// until one exists.
        /// </summary>
        internal static ObjectsModifyingManager Instance = null;

        private bool _isObjectModifyingManagerActived = false;
        private readonly Dictionary<Guid, IMetaObject> _cacheObjects = new Dictionary<Guid, IMetaObject>();

        public ObjectsModifyingManager()
        {
            Instance = this;
        }

        public void ActiveManager()
        {
            _isObjectModifyingManagerActived = true;
        }

        /// <summary>
        /// 停用管理器。
        /// 从缓存中保存所有待编辑的对象。
        /// </summary>
        public void SaveAllObjectsInCache()
        {
            var primaryProject = Deps.Engine.Projects.PrimaryProject;
            if (primaryProject != null)
            {
                var primaryProjectHandle = primaryProject.Handle;
                foreach (var metaObj in _cacheObjects.Values.ToArray())
                {
                    // Cached objects of other projects, or not opened for modification, are
                    // dropped by the Clear below without being saved.
                    if (metaObj.ProjectHandle == primaryProjectHandle && metaObj.IsToModify)
                    {
                        metaObj.Save(true, null);
                    }
                }
            }
            _cacheObjects.Clear();
            _isObjectModifyingManagerActived = false;
        }

        internal IMetaObject GetObjectToModify(int projectHandle, Guid objectGuid)
        {
            IMetaObject metaObject = null;
            // On a hit the shared instance is returned; the assertion checks, in debug builds
            // only, that the GUID is not being requested for another project.
            if (_cacheObjects.TryGetValue(objectGuid, out metaObject))
            {
                System.Diagnostics.Debug.Assert(metaObject.ProjectHandle == projectHandle);
            }
            else
            {
                metaObject = Deps.ObjectMgr.GetObjectToModify(projectHandle, objectGuid);
                // Null results are not cached, so a later call asks the object manager again.
                if (metaObject != null)
                {
                    _cacheObjects[objectGuid] = metaObject;
                }
            }
            return metaObject;
        }

        internal void SaveObjectsIfNotManagerActived(IMetaObject metaObject)
        {
            if (metaObject != null && metaObject.IsToModify)
            {
                var metaObjectExistInCache = _cacheObjects.ContainsKey(metaObject.ObjectGuid);
                // Not cached: saved now. Cached and inactive: saved, then removed below. Cached
                // and active: left for SaveAllObjectsInCache.
                if (!metaObjectExistInCache || !_isObjectModifyingManagerActived)
                {
                    metaObject.Save(true, null);
                }
                // 有ObjectModifyingManager来维护缓存和保存对象，这个方法就不需要该这些对象了。
                if (metaObjectExistInCache && !_isObjectModifyingManagerActived)
                {
                    _cacheObjects.Remove(metaObject.ObjectGuid);
                }
            }
        }
    }
}
